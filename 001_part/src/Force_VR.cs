/*
 * Holds a VR flag, true by default, and a static ignore flag.
 */
using UnityEngine;

public class Force_VR : MonoBehaviour {
	public bool VR;
	[System.NonSerialized] public static bool ignore;

	public Force_VR () {
		VR = true;
	}
}
