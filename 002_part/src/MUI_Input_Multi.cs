using UnityEngine;

/// <summary>
/// The menu input of several fingers at once. MUIObjects holds, by finger id, the menu object that
/// each finger went down on (null for a finger on free screen space); MUIHitPoint is the world
/// point where the last finger met a menu object, which sliders follow. A menu object is a collider
/// on the "UI" layer that the main camera sees under the finger: it gets Down as the finger goes
/// down on it, MoveSlider as the finger moves on it and Click as the finger lifts.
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

	public virtual void Update()
	{
		for(int i=0; i<Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			RaycastHit hit;
			bool onMenu = Physics.Raycast(Camera.main.ScreenPointToRay(touch.position), out hit, 100f, LayerMask.GetMask("UI"));
			if(touch.phase == TouchPhase.Began)
				MUIObjects[touch.fingerId] = onMenu ? hit.transform.gameObject : null;
			GameObject obj = MUIObjects[touch.fingerId];
			if(!obj)
				continue;
			if(onMenu && hit.transform.gameObject == obj)
				MUIHitPoint = hit.point;
			if(touch.phase == TouchPhase.Began)
				obj.SendMessage("Down", SendMessageOptions.DontRequireReceiver);
			else if(touch.phase == TouchPhase.Moved)
				obj.SendMessage("MoveSlider", SendMessageOptions.DontRequireReceiver);
			else if(touch.phase != TouchPhase.Stationary)
			{
				if(touch.phase == TouchPhase.Ended)
					obj.SendMessage("Click", SendMessageOptions.DontRequireReceiver);
				MUIObjects[touch.fingerId] = null;
			}
		}
	}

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
