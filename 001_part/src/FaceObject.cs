/*
 * Turns this object every frame to point at target, using its own up as the roll hint. When player
 * is set and no target is assigned, Start uses Player.gameObj.
 */
using UnityEngine;

public class FaceObject : MonoBehaviour {
	public GameObject target;
	public bool player;
	public float rotateSpeed;
	
	public FaceObject() {
		rotateSpeed = 300.0f;
	}
	
	public virtual void Start () {
		if (target == null && player) target = Player.gameObj;
	}
	
	public virtual void Update () {
		if (target)
            transform.rotation = Quaternion.LookRotation(target.transform.position - transform.position, transform.up);
	}
} //class
