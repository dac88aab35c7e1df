/*
 * Runs the main menu. Start builds the language buttons and sets the trial, version and analytics
 * widgets. Update later shows an update notice or swaps in a language-change screen once the game
 * config reports them. The start, cloud and exit buttons fade out and load a scene or quit,
 * guarded by a loading flag and by cloud login. A single message box stores one ICallable that the
 * Yes, No or Close button invokes once, and the two-step save deletion chains through it with
 * BoolCallable.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;



[System.Serializable]
public class MainMenu : MonoBehaviour
{
	public GameObject mainScreen;
	public TextMesh versionText;
	public TextMesh versionUnderscore;
	public TextMesh versionInfo;
	public GameObject newLanguageChangeScreen;
	public TextMesh newLanguageChangeText;
	public GameObject langButtonArea;
	public GameObject langButtonPrefab;
	public GameObject langButtonBack;
	public CloudSave_Checkbox switchGoogleAnalytics;
	public TextMesh specialVersionInfo;
	public TextMesh updateAvailableInfo;
	public GameObject creditsAnchor;
	public TextMesh creditsText;
	public GameObject creditsBkg;
	public GameObject messageBoxWindow;
	/// <summary>
	/// These windows are hidden while the message box shows; null entries are skipped.
	/// </summary>
	public GameObject[] messageBoxHideWindows;
	public TextMesh messageBoxText;
	public GameObject messageBoxButtonYes;
	public GameObject messageBoxButtonNo;
	public GameObject messageBoxButtonClose;
	public GameObject messageBoxButtonYesReversed;
	public GameObject messageBoxButtonNoReversed;
	/// <summary>
	/// Shown only while Profile reports the game locked.
	/// </summary>
	public GameObject[] trialOnlyObjects;

	/// <summary>
	/// Row n lays out n language buttons plus the back button as its last entry, in thirds of the
	/// button area's half-size.
	/// </summary>
	public Vector2[][] langPositions;

	/// <summary>
	/// Set by start, cloud and exit so later presses are ignored; nothing here clears it.
	/// </summary>
	private bool loading = false;
	/// <summary>
	/// Armed in Start when the update notice exists; Update checks once after the config download
	/// succeeds.
	/// </summary>
	private bool checkUpdateAvailableInfo = false;
	private bool creditsUpdated = false;
	/// <summary>
	/// Pending answer handler for the open message box; each button clears it before calling so the
	/// handler can open another box.
	/// </summary>
	private ICallable messageBoxCallback = null;
	
	////////////////////////
	private class BoolCallable : ICallable
	{
		private readonly System.Action<bool> action;
		
		public BoolCallable(System.Action<bool> action)
		{
			this.action = action;
		}
		
		public object Call(object[] args)
		{
			action((bool)args[0]);
			return null;
		}
	}
	
	////////////////////////
	public MainMenu()
	{
		// Row 2, for example, puts two buttons at y 2 and 0.75 and the back button at -0.6; rows
		// with more buttons use columns at x -2.1, 0 and 2.1 or -1.1 and 1.1.
		langPositions = new Vector2[][] {
						 new Vector2[] {new Vector2(0, 2)},
						 new Vector2[] {new Vector2(0, 2), 		 new Vector2(0, 0.65f)},
						 new Vector2[] {new Vector2(0, 2), 		 new Vector2(0, 0.75f), 		new Vector2(0, -0.6f)},
						 new Vector2[] {new Vector2(0, 2), 		 new Vector2(0, 0.75f), 		new Vector2(0, -0.5f), 		new Vector2(0, -1.85f)},
						 new Vector2[] {new Vector2(-1.1f, 2), 	 new Vector2(1.1f, 2), 		new Vector2(-1.1f, 0.75f), 	new Vector2(1.1f, 0.75f), 	new Vector2(0, -0.6f)},
						 new Vector2[] {new Vector2(-1.1f, 2), 	 new Vector2(1.1f, 2), 		new Vector2(-1.1f, 0.75f), 	new Vector2(1.1f, 0.75f), 	new Vector2(0, -0.5f), 	new Vector2(0, -1.85f)},
						 new Vector2[] {new Vector2(-1.1f, 2), 	 new Vector2(1.1f, 2), 		new Vector2(-1.1f, 0.75f), 	new Vector2(1.1f, 0.75f), 	new Vector2(-1.1f, -0.5f), 	new Vector2(1.1f, -0.5f), 	new Vector2(0, -1.85f)},
						 new Vector2[] {new Vector2(-2.1f, 2), 	 new Vector2(0, 2), 		new Vector2(2.1f, 2), 		new Vector2(-2.1f, 0.75f), 	new Vector2(0, 0.75f), 	new Vector2(2.1f, 0.75f), 	new Vector2(0, -0.5f), 	new Vector2(0, -1.85f)},
						 new Vector2[] {new Vector2(-2.1f, 2), 	 new Vector2(0, 2), 		new Vector2(2.1f, 2), 		new Vector2(-2.1f, 0.75f), 	new Vector2(0, 0.75f), 	new Vector2(2.1f, 0.75f), 	new Vector2(-1.1f, -0.5f), 	new Vector2(1.1f, -0.5f), new Vector2(0, -1.85f)},
						 new Vector2[] {new Vector2(-2.1f, 2), 	 new Vector2(0, 2), 		new Vector2(2.1f, 2), 		new Vector2(-2.1f, 0.75f), 	new Vector2(0, 0.75f), 	new Vector2(2.1f, 0.75f), 	new Vector2(-2.1f, -0.5f), 	new Vector2(0, -0.5f), 	new Vector2(2.1f, -0.5f), new Vector2(0, -1.85f)},
						 new Vector2[] {new Vector2(-2.1f, 2.5f), 	 new Vector2(0, 2.5f), 		new Vector2(2.1f, 2.5f), 		new Vector2(-2.1f, 1.25f), 	new Vector2(0, 1.25f), 	new Vector2(2.1f, 1.25f), 	new Vector2(-2.1f, 0), 	new Vector2(0, 0), 	new Vector2(2.1f, 0), 			new Vector2(0, -1.25f), 	new Vector2(0, -2.6f)},
						 new Vector2[] {new Vector2(-2.1f, 2.5f), 	 new Vector2(0, 2.5f), 		new Vector2(2.1f, 2.5f), 		new Vector2(-2.1f, 1.25f), 	new Vector2(0, 1.25f), 	new Vector2(2.1f, 1.25f), 	new Vector2(-2.1f, 0), 	new Vector2(0, 0), 	new Vector2(2.1f, 0), 			new Vector2(-1.1f, -1.25f), 	new Vector2(1.1f, -1.25f), 	new Vector2(0, -2.6f)},
						 new Vector2[] {new Vector2(-2.1f, 2.5f), 	 new Vector2(0, 2.5f), 		new Vector2(2.1f, 2.5f), 		new Vector2(-2.1f, 1.25f), 	new Vector2(0, 1.25f), 	new Vector2(2.1f, 1.25f), 	new Vector2(-2.1f, 0), 	new Vector2(0, 0), 	new Vector2(2.1f, 0), 			new Vector2(-2.1f, -1.25f), 	new Vector2(0, -1.25f), 	new Vector2(2.1f, -1.25f), 	new Vector2(0, -2.6f)},
						 new Vector2[] {new Vector2(-2.1f, 2.5f), 	 new Vector2(0, 2.5f), 		new Vector2(2.1f, 2.5f), 		new Vector2(-2.1f, 1.25f), 	new Vector2(0, 1.25f), 	new Vector2(2.1f, 1.25f), 	new Vector2(-2.1f, 0), 	new Vector2(0, 0), 	new Vector2(2.1f, 0), 			new Vector2(-2.1f, -1.25f), 	new Vector2(0, -1.25f), 	new Vector2(2.1f, -1.25f),	new Vector2(-2.1f, -2.5f), 	new Vector2(2.1f, -2.5f)}};
	}
	
	////////////////////////
	public virtual void  Start()
	{
		// Runs first, since it measures and then destroys the button area and prefab templates.
		FillLanguagesScreen ();
		MusicManager.Menu();
		
		if (switchGoogleAnalytics)
			switchGoogleAnalytics.isChecked = false;
		
		if (trialOnlyObjects != null) {
			for (var i = 0; i < trialOnlyObjects.Length; i++)
				trialOnlyObjects[i].SetActive(!Profile.IsGameUnlocked());
		}
		
		if (specialVersionInfo && Platform.testVersionWithoutSaves)
			specialVersionInfo.text = "INTERNAL TESTING VERSION";
		
		if (updateAvailableInfo) {
			updateAvailableInfo.gameObject.SetActive(false);
			checkUpdateAvailableInfo = true;
		}
		
		if (versionText) {
			versionText.text = Trl.Get("tVerPrefix") + " " + GameConfig.GetApplicationVersion();
			
			// The underscore line grows one character at a time until its rendered width reaches
			// the version text's width, capped at 15 added characters.
			if (versionUnderscore && versionUnderscore.gameObject.activeSelf) {
				versionUnderscore.text = "_";
				var added = 0;
				Renderer rendUnderscore = versionUnderscore.GetComponent(typeof(Renderer)) as Renderer;
				Renderer rendVersionText = versionText.GetComponent(typeof(Renderer)) as Renderer;
				while (rendUnderscore.bounds.size.x < rendVersionText.bounds.size.x && added < 15) {
					versionUnderscore.text += "_";
					added++;
				}
			}
		}
		
		if (versionInfo)
			versionInfo.text = Trl.Get("tVersionInfo" + GameConfig.GetApplicationVersion());
	}
	
	////////////////////////
	public virtual void  Update()
	{
		if (checkUpdateAvailableInfo && GameConfig.IsCurrentConfigDownloadConnectionSucceeded()) {
			// Cleared before the result is used, so the check runs once even when no newer version
			// or link exists.
			checkUpdateAvailableInfo = false;
			if (GameConfig.GetNewerApplicationVersionAvailable().Length > 0) {
				var link = "";
				// Only these store platforms supply a link; with none, the notice stays hidden.
				if (Platform.amazonAppstore)
					link = GameConfig.GetConfigValue("UpdatesLink_AmazonAppstore");
				else if (Platform.amazonUnderground)
					link = GameConfig.GetConfigValue("UpdatesLink_AmazonUnderground");
				else if (Platform.google)
					link = GameConfig.GetConfigValue("UpdatesLink_Google");
				
				if (link.Length > 0) {
					updateAvailableInfo.text = Trl.GetFormat("tAppUpdateAvailableInfo", GameConfig.GetNewerApplicationVersionAvailable());
					updateAvailableInfo.gameObject.SetActive(true);
					updateAvailableInfo.gameObject.SendMessage("SetUrl", link);
				}
			}
		}
		
		// Checked every frame while the main screen is active; hiding that screen stops the check
		// from firing again.
		if (mainScreen.activeSelf && GameConfig.HaveNewLanguageInfo()) {
			newLanguageChangeText.text = GameConfig.GetNewLanguageInfoMessage();
			mainScreen.SetActive(false);
			newLanguageChangeScreen.SetActive(true);
		}
	}
	
	////////////////////////
	public virtual void  OnStartGameVR()
	{
		if (CloudSave_Controller.Instance.IsLoggingIn())
			return;
	
		if (loading)
			return;
		
		// VR mode is set before the coroutine starts, because the coroutine picks the headset
		// screen or the game from Player.VR.
		Player.SetVRMode(true);
		StartCoroutine(OnStartGameAny());
	}
	
	public virtual void  OnStartGame()
	{
		if (CloudSave_Controller.Instance.IsLoggingIn())
			return;
	
		if (loading)
			return;
		
		Player.SetVRMode(false);
		StartCoroutine(OnStartGameAny());
	}
	
	public virtual IEnumerator  OnStartGameAny()
	{
		if (CloudSave_Controller.Instance.IsLoggingIn())
			yield break;
	
		
		if (loading)
			yield break;

		// Set before the first wait so presses during the fade are ignored.
		loading = true;
		
		// HeadsetMessage.Start reads this value 1 to show its 2D scene and go on to the game.
		PlayerPrefs.SetInt("HeadsetMessage", 1);
		FadeInOut.Out(0.5f);
		// The wait is just under the 0.5 s fade, so the load starts as the screen goes dark.
		yield return new WaitForSeconds(0.49f);
		if (Player.VR) {
			LoadingLevel.LoadLevel(LoadingLevel.levelHeadsetScreen, false, 0.5f);
		} else {
			LoadingLevel.LoadLevel(LoadingLevel.levelStartGame, false, 0.5f);
		}
	}
	
	////////////////////////
	public virtual IEnumerator  OnExit()
	{
		if (loading)
			yield break;
		
		loading = true;
		
		// Settings are saved before the one-second fade and quit.
		MUI_data.Save();
		FadeInOut.Out(1f);
		yield return new WaitForSeconds(0.99f);
		Application.Quit();
	}

	////////////////////////
	public virtual IEnumerator  OnCloud()
	{
		// The cloud scene is unavailable in the test build without saves.
		if (Platform.testVersionWithoutSaves)
			yield break;
		
		if (CloudSave_Controller.Instance.IsLoggingIn())
			yield break;
		
		if (loading)
			yield break;
		
		loading = true;
	
		FadeInOut.Out(0.5f);
		yield return new WaitForSeconds(0.49f);
		LoadingLevel.LoadLevel(CloudSave_Config.cloudSaveSceneName, false, 0.5f);
	}
	
	////////////////////////
	public virtual void  SaveSettings()
	{
		MUI_data.Save();
	}
	
	////////////////////////
	public virtual void  FillLanguagesScreen()
	{
		// Rotation is zeroed while measuring so the bounds are those of the unrotated area, then
		// restored.
		var rot = langButtonArea.transform.rotation;
		langButtonArea.transform.rotation = Quaternion.identity;
		var bnds = langButtonArea.GetComponent<Renderer>().bounds;
		langButtonArea.transform.rotation = rot;
		
		// The area only serves as a measure; buttons are placed inside its bounds.
		Destroy(langButtonArea);
		
		LocalizationInfo[] info = GameConfig.GetLocalizationsInfo();
		var count = info.Length;
		// Clamps to the last row: with 14 rows and 20 languages, count becomes 13 and only the
		// first 13 languages get buttons.
		if (count >= langPositions.Length) {
			Debug.LogError("MainMenu - not enough langPositions");
			count = langPositions.Length - 1;
		}
		var positions = langPositions[count];
		// Each row must hold count+1 entries, the last for the back button; a mismatch is only
		// logged.
		if (positions.Length != count+1)
			Debug.LogError("MainMenu - langPositions - invalid number of items on index=" + count);
		
		var i = 0;	
		for (; i < count; i++) {
			GameObject langButton = Instantiate(langButtonPrefab, langButtonPrefab.transform.position, langButtonPrefab.transform.rotation);
			// Each button's click component gets the language code as its parameter, and the
			// object is named after it.
			langButton.GetComponent("MUI_click_CallFunction_str").SendMessage("SetParam", info[i].languageCode);
			langButton.name = info[i].languageCode;
			langButton.transform.parent = langButtonPrefab.transform.parent;
 			// Offsets scale by a third of the extents: center x 0, extents.x 3 and offset -2.1
 			// give x -2.1.
 			var posX = bnds.center.x + positions[i].x*bnds.extents.x/3;
			var posY = bnds.center.y + positions[i].y*bnds.extents.y/3;
			// x and y are set separately, keeping the prefab's z.
			var pos = langButton.transform.position;
			pos.x = posX;
			langButton.transform.position = pos;
			pos = langButton.transform.position;
			pos.y = posY;
			langButton.transform.position = pos;
			(langButton.transform.GetChild(0).GetComponent(typeof(TextMesh)) as TextMesh).text = info[i].name;
		}
		
		// After the loop i equals count, so the back button takes the row's last entry.
		var posX2 = bnds.center.x + positions[i].x*bnds.extents.x/3;
		var pos2 = langButtonBack.transform.position;
		pos2.x = posX2;
		langButtonBack.transform.position = pos2;
		var posY2 = bnds.center.y + positions[i].y*bnds.extents.y/3;
		pos2 = langButtonBack.transform.position;
		pos2.y = posY2;
		langButtonBack.transform.position = pos2;
		
		// The template is destroyed once all buttons are cloned from it.
		Destroy(langButtonPrefab);
	}
	
	////////////////////////
	public virtual void  SetLanguage (string lan)
	{
		Trl.SetLanguage(lan);

		// FindObjectsOfTypeAll also returns inactive objects, so texts on hidden screens are
		// retranslated too.
		Subtitle[] trans = Resources.FindObjectsOfTypeAll<Subtitle>();
		Debug.Log("Set Language " + lan + "  tran len: " + trans.Length);
		foreach (var translateText in trans) translateText.Translate();

		// The game config is told of the new language only when its instance exists.
		if (GameConfig.instance)
			GameConfig.instance.CheckUpdateChangedLanguage(lan);
	}
	
	////////////////////////
	public virtual void  OnApplyNewLanguageChange()
	{
		if(GameConfig.instance)
			GameConfig.instance.OnApplyNewLanguageChange();
	}
	
	////////////////////////
	public virtual void  OnSwitchGoogleAnalytics()
	{
		// A checked box stores 0 in GoogleAnalyticsDisabled; an unchecked box stores 1.
		if (switchGoogleAnalytics.isChecked)
			PlayerPrefs.SetInt("GoogleAnalyticsDisabled", 0);
		else
			PlayerPrefs.SetInt("GoogleAnalyticsDisabled", 1);
	}
	
	////////////////////////
	public virtual void  UpdateCreditsText()
	{
		if (!creditsText || !creditsBkg)
			return;
		
		// Runs once; later calls return.
		if (creditsUpdated)
			return;
		creditsUpdated = true;
		
		creditsAnchor.SendMessage("UpdateScale", SendMessageOptions.DontRequireReceiver);
		var height = creditsBkg.transform.localScale.y;
		var posY = creditsBkg.transform.localPosition.y;
		// The text is measured with zero rotation, once before and once after the new text is set,
		// so the difference is its growth.
		var rot = creditsText.transform.rotation;
		creditsText.transform.rotation = Quaternion.identity;
		var heightPrev = (creditsText.GetComponent(typeof(Renderer)) as Renderer).bounds.size.y;

		creditsText.text = Trl.Get("tCredits");
		
		creditsText.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
	
		// The growth is converted into the anchor's scale and never shrinks the background; e.g.
		// height 4, text growth 1 and anchor scale 0.5 give 6.
		var newHeight = height + Mathf.Max((creditsText.GetComponent(typeof(Renderer)) as Renderer).bounds.size.y - heightPrev, 0) / creditsAnchor.transform.localScale.y;
		var scale = creditsBkg.transform.localScale;
		scale.y = newHeight;
		creditsBkg.transform.localScale = scale;
		creditsBkg.SendMessage("Calculate", SendMessageOptions.DontRequireReceiver);
		// Moving down by half the growth keeps the top edge in place; in the example above, the
		// position drops by 1.
		var y = posY - (creditsBkg.transform.localScale.y - height)/2;
		var pos = creditsBkg.transform.localPosition;
		pos.y = y;
		creditsBkg.transform.localPosition = pos;
		
		creditsText.transform.rotation = rot;
	}
	
	//////////////////////////
	public virtual void ShowMessageBox(string msg, bool yesno, bool yesnoreversed, ICallable callback) {
		messageBoxText.text = msg;
		// With yesno set, one Yes/No pair shows, the reversed pair when yesnoreversed is set;
		// otherwise only Close shows.
		messageBoxButtonYes.SetActive(yesno && !yesnoreversed);
		messageBoxButtonNo.SetActive(yesno && !yesnoreversed);
		messageBoxButtonYesReversed.SetActive(yesno && yesnoreversed);
		messageBoxButtonNoReversed.SetActive(yesno && yesnoreversed);
		messageBoxButtonClose.SetActive(!yesno);
		
		// A new box replaces any pending callback without calling it.
		messageBoxCallback = callback;
		
		foreach (var window in messageBoxHideWindows)
			if (window)
				window.SetActive(false);
		messageBoxWindow.SetActive(true);
		
		messageBoxText.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void OnMessageBoxYes() {
		if (messageBoxCallback != null) {
			var callback = messageBoxCallback;
			messageBoxCallback = null;
			callback.Call(new object[]{true});
		}
	}
	
	public virtual void OnMessageBoxNo() {
		if (messageBoxCallback != null) {
			var callback = messageBoxCallback;
			messageBoxCallback = null;
			callback.Call(new object[]{false});
		}
	}

	/// <summary>
	/// Close reports true, like Yes.
	/// </summary>
	public virtual void OnMessageBoxClose() {
		if (messageBoxCallback != null) {
			var callback = messageBoxCallback;
			messageBoxCallback = null;
			callback.Call(new object[]{true});
		}
	}

	public virtual void OnDeleteSave() {
		// Deletion needs two confirmations, the second with the reversed button pair; only a yes
		// on both deletes the save.
		ShowMessageBox(Trl.Get("tDeleteSaveWarningInfo1"), true, false, new BoolCallable(OnDeleteSaveConfirm1));
	}

	public virtual void OnDeleteSaveConfirm1(bool yes) {
		if (yes)
			ShowMessageBox(Trl.Get("tDeleteSaveWarningInfo2"), true, true, new BoolCallable(OnDeleteSaveConfirm2));
	}

	public virtual void OnDeleteSaveConfirm2(bool yes) {
		if (yes)
			Profile.DeleteGameSave(true);
	}
}
