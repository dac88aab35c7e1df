using UnityEngine;

/// <summary>
/// A button that, when clicked, calls function on target with its string parameter (for
/// instance MainMenu.SetLanguage with the language code that SetParam gave it).
/// </summary>
[System.Serializable]
public class MUI_click_CallFunction_str : MonoBehaviour
{
	public GameObject target;
	public string function;
	public string param;

	public virtual void SetParam(string _param)
	{
		param = _param;
	}

	/// <summary>
	/// The message that the menu input sends to the object clicked.
	/// </summary>
	public virtual void Click()
	{
		if(!target)
		{
			Debug.LogError("MUI_click_CallFunction_str - no target on " + gameObject.name);
			return;
		}
		target.SendMessage(function, param);
	}
}
