/*
 * Empty component: Start and Update do nothing.
 */
using UnityEngine;
//==============================================================================
public class GameModes : MonoBehaviour{

	public virtual void Start () {	
	}
	
	public virtual void Update () {
	}

} //class
