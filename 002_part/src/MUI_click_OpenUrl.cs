using UnityEngine;

/// <summary>
/// A link: a click opens the address that SetUrl gave it (the main menu's update notice).
/// </summary>
[System.Serializable]
public class MUI_click_OpenUrl : MonoBehaviour
{
	public string url;

	public virtual void SetUrl(string _url)
	{
		url = _url;
	}

	public virtual void Click()
	{
		Application.OpenURL(url);
	}
}
