/*
 * Turns device tilt into a 2D steering axis clamped to length 1. The static GetAxis reads it from
 * the last instance that awoke.
 */
using System;
using UnityEngine;

[Serializable]
public class InputAccelerometer : MonoBehaviour {
	[NonSerialized]
	public static InputAccelerometer intance;

	private Vector3 currentDir;

	public InputAccelerometer()
	{
		currentDir = Vector3.zero;
	}

	public virtual void Awake()
	{
		intance = this;
	}

	public virtual void Update()
	{
		currentDir.x = Input.acceleration.x;
		// For y, the squared value minus 0.5 is doubled: an acceleration of -0.5 gives (0.25 -
		// 0.5) × 2 = -0.5.
		currentDir.y = Input.acceleration.y * Input.acceleration.y - 0.5f;
		currentDir *= 2f;
		currentDir = Vector3.ClampMagnitude(currentDir, 1f);
	}

	public static Vector2 GetAxis()
	{
		return new Vector2(intance.currentDir.x, intance.currentDir.y);
	}
}
