using UnityEngine;

/// <summary>
/// A menu button that switches screens: a click shows one screen in place of another (the list's
/// back button of the offer wall is clicked by OfferWall_List itself when the list empties).
/// </summary>
[System.Serializable]
public class MUI_click_ShowHide : MonoBehaviour
{
	public GameObject show;
	public GameObject hide;

	public virtual void Click()
	{
		if(hide)
			hide.SetActive(false);
		if(show)
			show.SetActive(true);
	}
}
