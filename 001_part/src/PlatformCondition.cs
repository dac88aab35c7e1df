/*
 * At Awake, decides from the Platform flags whether this object should be shown, then activates,
 * deactivates or destroys it. Each showIf field is paired with one platform test, and any single
 * match sets show. The Steam and Mac App Store variants split standalone builds by Platform.steam,
 * so for example a Mac build without Steam counts as the Mac App Store.
 */
using UnityEngine;

[System.Serializable]
public class PlatformCondition : MonoBehaviour
{
	public bool showIfGoogle = true;
	public bool showIfAmazonUnderground = true;
	public bool showIfAmazonAppstore = true;
	public bool showIfWindowsPhone = true;
	public bool showIfWindowsStore = true;
	public bool showIfWindowsSteam = true;
	public bool showIfIOS = true;
	public bool showIfMacOsAppStore = true;
	public bool showIfMacOsSteam = true;
	public bool showIfLinuxSteam = true;
	public bool showIfOculus = true;
	public bool destroyIfNotShow;
	public bool destroyIfShow;
	public bool dontShowIfAny;
	
	public virtual void  Awake ()
	{
		bool show = false;
		if ((showIfGoogle && Platform.google))
			show = true;
		if ((showIfAmazonUnderground && Platform.amazonUnderground))
			show = true;
		if ((showIfAmazonAppstore && Platform.amazonAppstore))
			show = true;
		if ((showIfWindowsPhone && Platform.winPhone))
			show = true;
		if ((showIfWindowsStore && Platform.winStore))
			show = true;
		if ((showIfWindowsSteam && (Platform.winStandalone && Platform.steam)))
			show = true;
		if ((showIfIOS && Platform.iOS))
			show = true;
		if ((showIfMacOsAppStore && (Platform.macOsStandalone && !Platform.steam)))
			show = true;
		if ((showIfMacOsSteam && (Platform.macOsStandalone && Platform.steam)))
			show = true;
		if ((showIfLinuxSteam && (Platform.linuxStandalone && Platform.steam)))
			show = true;
		if ((showIfOculus && Platform.oculus))
			show = true;
		// dontShowIfAny reverses the result, so the object is hidden on the listed platforms and
		// shown on the others.
		if (dontShowIfAny)
			show = !show;
		// With destroyIfShow set, the active state is left untouched; the object is then destroyed
		// if show is true and otherwise kept as it was.
		if (!destroyIfShow)
			gameObject.SetActive (show);
		// For example, with destroyIfNotShow on and no platform matching, the object is first
		// deactivated and then destroyed at once.
		if ((!show && destroyIfNotShow) || (destroyIfShow && (show == true)))
			GameObject.DestroyImmediate (gameObject);
	}

}
