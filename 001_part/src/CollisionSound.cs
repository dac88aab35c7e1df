/*
 * When a collision's relative speed exceeds 2, moves soundObject to the first contact point and
 * plays it. Slower impacts make no sound, though every collision is logged.
 */
using System;
using UnityEngine;

[Serializable]
public class CollisionSound : MonoBehaviour
{
	public AudioSource soundObject;

	public CollisionSound()
	{
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		Debug.Log("Collision sound");
		if (collision.relativeVelocity.magnitude > 2f)
		{
			Debug.Log("vel>2");
			foreach (ContactPoint contactPoint in collision.contacts)
			{
				Debug.Log("contact point");
				soundObject.transform.position = contactPoint.point;
				break;
			}
			soundObject.Play();
		}
	}

	public virtual void Main()
	{
	}
}
