/*
 * Copies the target's position and rotation onto this object, optionally parenting it there, only
 * when Player.VR equals VR; runs once, in Awake or Start.
 */
using UnityEngine;

[System.Serializable]
public class MoveToInMode : MonoBehaviour {

	public bool

	VR = false;

	public bool
	
	parenting=false;

	public Transform
	
	target;
	public bool
	updateOnAwake = true;

public virtual void Awake()	{
		if (updateOnAwake)
			Move();
	}

public virtual void Start()	{
		if (!updateOnAwake)
			Move();
	}

public virtual void Move()	{
		if (Player.VR == VR) {
			if (parenting)
				transform.parent = target;
			transform.position = target.position;
			transform.rotation = target.rotation;
		}
	}
}
