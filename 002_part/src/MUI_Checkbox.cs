using UnityEngine;

/// <summary>
/// A checkbox of the settings, bound to one on/off setting: its tick shows the setting's value and
/// a click turns the setting over (MUI_data.Save keeps it).
/// </summary>
[System.Serializable]
public class MUI_Checkbox : MonoBehaviour
{
	public eSettingsCheck setting;
	public GameObject tick;

	public virtual void OnEnable()
	{
		tick.SetActive(MUI_data.Get(setting));
	}

	/// <summary>
	/// The message that the menu input sends to the object clicked.
	/// </summary>
	public virtual void Click()
	{
		MUI_data.Set(setting, !MUI_data.Get(setting));
		OnEnable();
	}
}
