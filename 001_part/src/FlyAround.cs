using UnityEngine;

/// <summary>
/// Empty component: Start and Update do nothing.
/// </summary>
public class FlyAround : MonoBehaviour {

	public virtual void Start () {
		
	}
	
	public virtual void Update () {
		
	}

} //class
