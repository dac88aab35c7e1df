using UnityEngine;

/// <summary>
/// The menu input of several fingers at once. MUIObjects holds, by finger id, the menu object that
/// each finger went down on (null for a finger on free screen space); MUIHitPoint is the world
/// point where the last finger met a menu object, which sliders follow.
/// </summary>
[System.Serializable]
public class MUI_Input_Multi : MonoBehaviour
{
	/// <summary>
	/// Finger ids run from 0 up, one a finger on the screen.
	/// </summary>
	public const int MAX_FINGERS = 32;

	[System.NonSerialized]
	static public GameObject[] MUIObjects = new GameObject[MAX_FINGERS];
	[System.NonSerialized]
	static public Vector3 MUIHitPoint;

	/// <summary>
	/// The index in Input.touches of the touch of that finger, -1 when that finger is not on the
	/// screen.
	/// </summary>
	static public int TouchIndexFromFinger(int fingerId)
	{
		for(int i=0; i<Input.touchCount; i++)
		{
			if(Input.GetTouch(i).fingerId == fingerId)
				return i;
		}
		return -1;
	}
}
