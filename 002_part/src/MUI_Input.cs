using UnityEngine;

/// <summary>
/// The menu input by mouse and touch (flat screen). MUIObject is the menu object that the pointer
/// is on, null when it is on free screen space, so that other controls (ShipControl's touch stick)
/// leave that touch to the menu. In VR the gaze input (MUI_Input_VR) takes its place:
/// Player.SetVRMode sets delete, and an MUI_Input that wakes up while it is set removes itself.
/// </summary>
[System.Serializable]
public class MUI_Input : MonoBehaviour
{
	[System.NonSerialized]
	static public bool delete;
	[System.NonSerialized]
	static public GameObject MUIObject;

	public virtual void Awake()
	{
		if(delete)
			Destroy(this);
	}

	public virtual void OnDestroy()
	{
		MUIObject = null;
	}
}
