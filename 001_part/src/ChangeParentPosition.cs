/*
 * After an optional delay in seconds, moves parentObject, or this transform's own parent when none
 * is set, to this object's position, then destroys this object.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ChangeParentPosition : MonoBehaviour
{
	public GameObject parentObject;
	public float delay;

	public ChangeParentPosition()
	{
	}

	public virtual IEnumerator Start()
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		if (parentObject)
		{
			parentObject.transform.position = transform.position;
		}
		else
		{
			transform.parent.position = transform.position;
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Main()
	{
	}
}
