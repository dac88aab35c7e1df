/*
 * Value record of a captured transform with its time, collectible type and phase.
 */
using UnityEngine;

[System.Serializable]
public struct MagnetickHookItem {
	public Transform captured;
	public float time;
	public CollectibleType type;
	public int phase;
}
