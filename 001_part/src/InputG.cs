/*
 * Check clears L and R, then sets them from which screen half each touch is on, or from the left
 * mouse button when there are no touches. Two touches can set both.
 */
using System;
using UnityEngine;

[Serializable]
public class InputG : MonoBehaviour {
	[NonSerialized]
	public static bool R;

	[NonSerialized]
	public static bool L;

	public static void Check()
	{
		R = false;
		L = false;
		if (Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Vector2 position = Input.GetTouch(i).position;
				TouchAt(position);
			}
		}
		else if (Input.GetMouseButton(0))
		{
			TouchAt(Input.mousePosition);
		}
	}

	private static void TouchAt(Vector2 pos)
	{
		// A touch exactly on the midline counts as right.
		if (!(pos.x >= Screen.width * 0.5f))
		{
			L = true;
		}
		else
		{
			R = true;
		}
	}
}
