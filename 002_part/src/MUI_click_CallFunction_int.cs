using UnityEngine;

/// <summary>
/// A button that, when clicked, calls function on target with its int parameter: a mission sphere
/// (MenuControl.StartBriefing with the index that MUI_SetFunctionParam gave it), a crew line, an
/// upgrade checkbox or an offer row (MUI_SetParam). A function that takes no parameter is called
/// without it.
/// </summary>
[System.Serializable]
public class MUI_click_CallFunction_int : MonoBehaviour
{
	public GameObject target;
	public string function;
	public int param;

	public virtual void MUI_SetFunctionParam(int _param)
	{
		param = _param;
	}

	public virtual void MUI_SetParam(int _param)
	{
		param = _param;
	}

	public virtual void SetObject(GameObject _target)
	{
		target = _target;
	}

	public virtual void Click()
	{
		if(!target)
		{
			Debug.LogError("MUI_click_CallFunction_int - no target on " + gameObject.name);
			return;
		}
		target.SendMessage(function, param);
	}
}
