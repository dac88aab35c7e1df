/*
 * Deactivates or reactivates the assigned engines object on request.
 */
using System;
using UnityEngine;

[Serializable]
public class ShowHideEngines : MonoBehaviour {
	public GameObject engines;

	public virtual void HideEngines()
	{
		engines.SetActive(false);
	}

	public virtual void ShowEngines()
	{
		engines.SetActive(true);
	}
}
