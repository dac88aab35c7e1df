/*
 * Turns this object's Renderer on at its first enable only; firsttime then stays false, so later
 * enables leave the renderer alone.
 */
using System;
using UnityEngine;

[Serializable]
public class HideInDistanceFromObject : MonoBehaviour {
	public Transform cam;

	public bool firsttime;

	public HideInDistanceFromObject()
	{
		firsttime = true;
	}

	public virtual void Awake()
	{
	}

	public virtual void OnEnable()
	{
		if (firsttime)
		{
			firsttime = false;
			GetComponent<Renderer>().enabled = true;
		}
	}
}
