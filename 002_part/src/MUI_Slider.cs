using UnityEngine;

/// <summary>
/// A slider of the settings, bound to one 0..1 setting: its track is this object's local x from
/// -0.5 (0) to 0.5 (1), its handle stands there at the setting's value and its text shows the value
/// in percent. The menu input drags it as it drags ThrottleSlider: a click or a move (MoveSlider)
/// sets the value where the pointer meets the track (MUI_Input_Multi.MUIHitPoint).
/// </summary>
[System.Serializable]
public class MUI_Slider : MonoBehaviour
{
	public eSettingsSlider setting;
	public Transform handle;
	public TextMesh text;

	public virtual void OnEnable()
	{
		float val = MUI_data.GetFloat(setting);
		handle.localPosition = new Vector3(val - 0.5f, 0f, handle.localPosition.z);
		text.text = Mathf.RoundToInt(val * 100) + "%";
	}

	public virtual void Click()
	{
		MoveSlider();
	}

	public virtual void MoveSlider()
	{
		MoveSlider(transform.InverseTransformPoint(MUI_Input_Multi.MUIHitPoint).x + 0.5f);
	}

	/// <summary>
	/// The handle moved to val of the track: the setting takes it (MUI_data keeps it within 0..1).
	/// </summary>
	public virtual void MoveSlider(float val)
	{
		MUI_data.SetFloat(setting, val);
		OnEnable();
	}
}
