using UnityEngine;

/// <summary>
/// The menu input by gaze (VR). Out of VR the mouse and touch input (MUI_Input) takes its place:
/// Player.SetVRMode sets delete, and an MUI_Input_VR that wakes up while it is set removes itself.
/// </summary>
[System.Serializable]
public class MUI_Input_VR : MonoBehaviour
{
	[System.NonSerialized]
	static public bool delete;

	public virtual void Awake()
	{
		if(delete)
			Destroy(this);
	}
}
