/*
 * Sets the shared start location to 101 when this object awakes.
 */
using System;
using UnityEngine;

[Serializable]
public class InitLocationInMenu : MonoBehaviour {
	public virtual void Awake()
	{
		LocationsManager.startLocation = 101;
	}
}
