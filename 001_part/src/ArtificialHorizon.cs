/*
 * Every frame, sets the world rotation to identity, so the object stays level whatever its parent
 * does.
 */
using System;
using UnityEngine;

[Serializable]
public class ArtificialHorizon : MonoBehaviour
{
	public ArtificialHorizon()
	{
	}

	public virtual void Update()
	{
		transform.rotation = Quaternion.identity;
	}

	public virtual void Main()
	{
	}
}
