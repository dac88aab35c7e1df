/*
 * Locks the fire buttons for as long as this object is enabled.
 */
using UnityEngine;

[System.Serializable]
public class Buttons_Lock : MonoBehaviour {
	public void OnEnable () {
		Buttons.locked = true;
	}

	public void OnDisable () {
		Buttons.locked = false;
	}
}
