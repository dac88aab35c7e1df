using UnityEngine;

/// <summary>
/// The menu's fitting to the flat screen. In VR the menu keeps its own size: Player.SetVRMode
/// sets delete, and an MUI_setup_Scaler that wakes up while it is set removes itself.
/// </summary>
[System.Serializable]
public class MUI_setup_Scaler : MonoBehaviour
{
	[System.NonSerialized]
	static public bool delete;

	public virtual void Awake()
	{
		if(delete)
			Destroy(this);
	}
}
