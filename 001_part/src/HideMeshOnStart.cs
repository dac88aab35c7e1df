/*
 * Switches off this object's Renderer in Awake, if it has one.
 */
using System;
using UnityEngine;

[Serializable]
public class HideMeshOnStart : MonoBehaviour {
	public HideMeshOnStart()
	{
	}

	public virtual void Awake()
	{
		if(GetComponent<Renderer>()){
			GetComponent<Renderer>().enabled = false;
		}
	}
}
