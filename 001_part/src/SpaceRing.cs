/*
 * On start, creates the ring particle prefab at this object's pose, tilted 90 degrees about X and
 * parented so it follows the ring.
 */
using UnityEngine;

[System.Serializable]
public class SpaceRing : MonoBehaviour 
{
public virtual void Start () {
	var pSystem = (GameObject) Object.Instantiate ( Resources.Load("Ring Particle System"), this.transform.position, this.transform.rotation );
	pSystem.transform.Rotate ( 90, 0, 0 );
	pSystem.transform.parent = this.transform;
}

public virtual void Update () {}

public virtual void Main (){}
}
