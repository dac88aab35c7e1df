// The menu scenes: main menu, headset screen and the pilot menu (StartGame).
using UnityEngine;

static partial class Scenes
{
	/// <summary>The menus' sound object (MUI_Sound), its clips in the order of MUI_Sound.Sound.</summary>
	static void MenuSounds()
	{
		GameObject sounds = Make.Obj("MUI_Sound");
		// The AudioSource goes on first because MUI_Sound's Awake runs as soon as it is added to
		// this active object and caches the AudioSource then; added the other way round, Play
		// would find no source and stay silent.
		sounds.AddComponent<AudioSource>();
		// The array index is the Sound value: 0 click, 1 open, 2 close, 3 accept, so a fifth clip
		// or a changed order plays the wrong sound or none.
		sounds.AddComponent<MUI_Sound>().clips = new[] { Make.Clip("click"), Make.Clip("open"), Make.Clip("close"), Make.Clip("accept") };
	}

	static Camera MainCamera()
	{
		var camera = Make.Add<Camera>("Main Camera");
		// The tag lets Camera.main find this camera; at z -10 and facing +z it looks at the origin
		// from ten units back.
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 0f, -10f);
		return camera;
	}

	/// <summary>
	/// Only the button object and its translated text; it does nothing on a click until Click or
	/// ShowHide adds a component to it.
	/// </summary>
	static GameObject Button(string name, GameObject parent, string key, bool active = true)
	{
		GameObject button = Make.Obj(name, parent, active);
		Make.Label("Text", button, key);
		return button;
	}

	/// <summary>The MUI click on a button: function called on target, with param where it takes one.</summary>
	static MUI_click_CallFunction_int Click(GameObject button, GameObject target, string function, int param = 0)
	{
		// Each call adds a new component, so one button can carry several calls; ModeButton and
		// the Yes buttons rely on this, since every component on the object receives the Click
		// message.
		var click = button.AddComponent<MUI_click_CallFunction_int>();
		click.target = target;
		click.function = function;
		click.param = param;
		return click;
	}

	/// <summary>The MUI click on a button that shows one screen in place of another.</summary>
	static void ShowHide(GameObject button, GameObject show, GameObject hide)
	{
		// The hide runs before the show, and a null for either is skipped: CrewMenus passes null
		// hide for the crew button and null show for Close.
		var click = button.AddComponent<MUI_click_ShowHide>();
		click.show = show;
		click.hide = hide;
	}

	/// <summary>
	/// Every screen hangs under MUI_Camera; only the main screen starts active, and each other
	/// screen is reached by a button that hides the one it leaves.
	/// </summary>
	static void MainMenuScene()
	{
		MenuSounds();
		var menu = Make.Add<MainMenu>("MainMenu");
		GameObject camera = Make.Obj("MUI_Camera");

		menu.mainScreen = Make.Obj("MainScreen", camera);
		// The keyboard's text field finds this object by the name "Anchor Center" through
		// transform.Find, so renaming it breaks that lookup.
		GameObject center = Make.Obj("Anchor Center", menu.mainScreen);
		Make.Text("Cloud_Status_Text", center);
		GameObject main = menu.gameObject;
		// main is MainMenu's own object, so the SendMessage of each click reaches MainMenu's
		// handlers.
		Click(Button("Start", center, "tStart"), main, "OnStartGame");
		Click(Button("StartVR", center, "tStartVR"), main, "OnStartGameVR");
		// These two get their click components further down, once the screens they open exist.
		GameObject language = Button("Language", center, "tLanguage");
		GameObject credits = Button("CreditsButton", center, "tCreditsButton");
		Click(Button("Cloud", center, "tCloud"), main, "OnCloud");
		Click(Button("DeleteSave", center, "tDeleteSave"), main, "OnDeleteSave");
		Click(Button("Exit", center, "tExit"), main, "OnExit");
		menu.versionText = Make.Text("Version", center);
		menu.versionInfo = Make.Text("VersionInfo", center);
		menu.specialVersionInfo = Make.Text("SpecialVersionInfo", center);
		menu.updateAvailableInfo = Make.Text("UpdateAvailable", center);
		// The link stays empty until SetUrl gives it an address.
		menu.updateAvailableInfo.gameObject.AddComponent<MUI_click_OpenUrl>();
		menu.switchGoogleAnalytics = Make.Add<CloudSave_Checkbox>("GoogleAnalytics", center);
		menu.switchGoogleAnalytics.target = menu.gameObject;
		menu.switchGoogleAnalytics.function = "OnSwitchGoogleAnalytics";
		menu.trialOnlyObjects = new GameObject[0];

		GameObject languages = Make.Obj("LanguageScreen", camera, false);
		ShowHide(language, languages, menu.mainScreen);
		menu.langButtonArea = Make.Obj("Area", languages);
		// A mesh with no vertices and only 6 by 6 bounds around the object: the renderer spans
		// that area and draws nothing.
		menu.langButtonArea.AddComponent<MeshFilter>().mesh = new Mesh { name = "area", bounds = new Bounds(Vector3.zero, new Vector3(6f, 6f, 0f)) };
		menu.langButtonArea.AddComponent<MeshRenderer>();
		// The template lives inside the inactive language screen and carries no parameter; each
		// language button made from it is given its code through SetParam.
		menu.langButtonPrefab = Make.Obj("LanguageButton", languages);
		var call = menu.langButtonPrefab.AddComponent<MUI_click_CallFunction_str>();
		call.target = menu.gameObject;
		call.function = "SetLanguage";
		Make.Text("Text", menu.langButtonPrefab);
		menu.langButtonBack = Button("Back", languages, "tBack");
		ShowHide(menu.langButtonBack, menu.mainScreen, languages);

		GameObject settings = Make.Obj("SettingsScreen", camera, false);
		ShowHide(Button("Settings", center, "tSettings"), settings, menu.mainScreen);
		// The lambda makes one object per on/off setting, named after it, directly under the
		// settings screen.
		SettingsControls(settings, setting => Make.Obj(setting.ToString(), settings));
		// The settings live in PlayerPrefs' memory until a save writes them, so this button is
		// what keeps changes on disk.
		Click(Button("Save", settings, "tSave"), main, "SaveSettings");
		ShowHide(Button("Back", settings, "tBack"), menu.mainScreen, settings);

		// The new-language question and the message box give the main screen back on each answer
		// (a callback that asks again hides it anew).
		menu.newLanguageChangeScreen = Make.Obj("NewLanguageScreen", camera, false);
		menu.newLanguageChangeText = Make.Text("Text", menu.newLanguageChangeScreen);
		GameObject yes = Button("Yes", menu.newLanguageChangeScreen, "tYes");
		// Yes carries both components: one shows the main screen, the other applies the change on
		// MainMenu.
		ShowHide(yes, menu.mainScreen, menu.newLanguageChangeScreen);
		Click(yes, main, "OnApplyNewLanguageChange");
		ShowHide(Button("No", menu.newLanguageChangeScreen, "tNo"), menu.mainScreen, menu.newLanguageChangeScreen);

		// Created inactive, so the scaler's Awake only runs when the credits first open, taking
		// its scale then and removing itself if MUI_setup_Scaler.delete was set by that time.
		menu.creditsAnchor = Make.Add<MUI_setup_Scaler>("Credits", camera, false).gameObject;
		menu.creditsBkg = Make.Add<MUI_Background>("Background", menu.creditsAnchor).gameObject;
		menu.creditsText = Make.Text("Text", menu.creditsAnchor);
		// The credits button fills the text and swaps the screens with the same click.
		Click(credits, main, "UpdateCreditsText");
		ShowHide(credits, menu.creditsAnchor, menu.mainScreen);
		ShowHide(Button("Back", menu.creditsAnchor, "tBack"), menu.mainScreen, menu.creditsAnchor);

		menu.messageBoxWindow = Make.Obj("MessageBox", camera, false);
		// The message box hides only the main screen, the one that each of its buttons shows
		// again.
		menu.messageBoxHideWindows = new[] { menu.mainScreen };
		menu.messageBoxText = Make.Text("Text", menu.messageBoxWindow);
		menu.messageBoxButtonYes = MessageBoxButton("Yes", menu, "tYes", "OnMessageBoxYes");
		menu.messageBoxButtonNo = MessageBoxButton("No", menu, "tNo", "OnMessageBoxNo");
		menu.messageBoxButtonClose = MessageBoxButton("Close", menu, "tClose", "OnMessageBoxClose");
		// The reversed pair calls the same handlers as Yes and No from separate objects.
		menu.messageBoxButtonYesReversed = MessageBoxButton("YesReversed", menu, "tYes", "OnMessageBoxYes");
		menu.messageBoxButtonNoReversed = MessageBoxButton("NoReversed", menu, "tNo", "OnMessageBoxNo");

		Make.Obj("CloudConflictMessage", camera, false);
		OfferWallObjects(menu, camera);
		ScreenKeyboard(menu, camera);
		MenuHelpers(menu, camera);
	}

	/// <summary>
	/// The settings' controls on a screen, named after their settings: a checkbox for each on/off
	/// setting, on the object that box gives for it, with its name and its tick; a slider for each
	/// 0..1 setting, with its name, its handle and its value.
	/// </summary>
	static void SettingsControls(GameObject screen, System.Func<eSettingsCheck, GameObject> box)
	{
		foreach (eSettingsCheck setting in System.Enum.GetValues(typeof(eSettingsCheck)))
		{
			GameObject go = box(setting);
			Make.Text("Text", go, setting.ToString());
			var checkbox = go.AddComponent<MUI_Checkbox>();
			checkbox.setting = setting;
			checkbox.tick = Make.Text("Tick", go, "[x]").gameObject;
		}
		foreach (eSettingsSlider setting in System.Enum.GetValues(typeof(eSettingsSlider)))
		{
			var slider = Make.Add<MUI_Slider>(setting.ToString(), screen);
			slider.setting = setting;
			Make.Text("Text", slider.gameObject, setting.ToString());
			slider.handle = Make.Obj("Handle", slider.gameObject).transform;
			slider.text = Make.Text("Value", slider.gameObject);
		}
	}

	/// <summary>
	/// Each answer closes the box, shows the main screen and calls its handler on MainMenu.
	/// </summary>
	static GameObject MessageBoxButton(string name, MainMenu menu, string key, string function)
	{
		GameObject button = Button(name, menu.messageBoxWindow, key);
		ShowHide(button, menu.mainScreen, menu.messageBoxWindow);
		Click(button, menu.gameObject, function);
		return button;
	}

	static void Headset()
	{
		var headset = Make.Add<HeadsetMessage>("HeadsetMessage");
		headset.scene2D = Make.Obj("Scene2D", headset.gameObject);
		Make.Label("Text", headset.scene2D, "tPutOnHeadset");
		headset.scene3D = Make.Obj("Scene3D", headset.gameObject);
		Make.Label("Text", headset.scene3D, "tMainMenu");
		GameObject head = Make.Obj("Head");
		// The head object is both the carrier of HorizontalAngle and the rotation it reads.
		headset.horizontalAngle = head.AddComponent<HorizontalAngle>();
		headset.horizontalAngle.headRotation = head.transform;
	}

	static void StartGame()
	{
		MenuSounds();
		MainCamera();
		GameObject menu = Make.Obj("Menu");
		var control = menu.AddComponent<MenuControl>();
		menu.AddComponent<Profile>();
		menu.AddComponent<MissionSelect>();
		menu.AddComponent<InitLocationInMenu>();

		control.modesControl = Make.Add<ModesControl>("Modes", menu);
		GameObject choose = Make.Obj("Choose", control.modesControl.gameObject, false);
		// ModeButton passes the mode as the int parameter of OnModeChanged.
		ModeButton(Button("Story", choose, "tMissions"), menu, eGameModes.story);
		ModeButton(Button("SpaceBattle", choose, "tSpaceBattle"), menu, eGameModes.spacebattle);
		Click(Button("Exit", choose, "tMainMenu"), menu, "OnExitClick");
		GameObject story = Make.Obj("Story", control.modesControl.gameObject, false);
		var builder = story.AddComponent<MissionSelectBuilder>();
		builder.displayAtOnce = 15; // the loop shows displayAtOnce + 1 spheres: all sixteen
		builder.positions = Make.Obj("Positions", story).transform;
		// Sixteen points on a grid four wide, rows going down: i 6 gives column 6 % 4 = 2 and row
		// -(6 / 4) = -1, so (2, -1, 0).
		for (int i = 0; i < 16; i++) Make.Obj("P" + i, builder.positions.gameObject).transform.localPosition = new Vector3(i % 4, -(i / 4), 0f);
		// The template is inactive under the story mode; the Click added next is carried by every
		// copy made from it.
		builder.prefab = MissionItemPrefab(story);
		Click(builder.prefab, menu, "StartBriefing");
		ModeButton(Button("Back", story, "tBack"), menu, eGameModes.none);
		GameObject battle = Make.Obj("SpaceBattle", control.modesControl.gameObject, false);
		var battleStart = Button("Start", battle, "tStartMission").AddComponent<UI_Button>();
		battleStart.loadScene = true;
		// IndexOf gives the scene's place in Engine.sceneNames, or -1 when the name is not listed.
		battleStart.sceneNum = System.Array.IndexOf(Engine.sceneNames, LoadingLevel.levelSpaceBattle);
		ModeButton(Button("Back", battle, "tBack"), menu, eGameModes.none);
		// The modes in the order choose, story, battle.
		control.modesControl.modes = new[] { choose, story, battle };

		var briefing = Make.Add<Briefing>("Briefing", menu);
		control.briefing = briefing.gameObject;
		briefing.text = Make.Text("Text", briefing.gameObject);
		// The line breaker keeps its default width of 10 and charWidth of 0.2.
		briefing.text.gameObject.AddComponent<MUI_LineBreak>();
		briefing.checkpointText = Make.Text("Checkpoint", briefing.gameObject);
		GameObject b = briefing.gameObject;
		// Close hands back to the missions list: HideModes takes the call that StartBriefing left
		// it, and StartPilot hides the briefing and shows the list.
		briefing.buttonClose = ConsoleButton("Close", b, menu, "HideModes", "tClose");
		// A second component on Close: UI_Button sends StartPilot to the menu with no radio
		// buttons to switch.
		var list = briefing.buttonClose.AddComponent<UI_Button>();
		list.commandObject = menu;
		list.command = "StartPilot";
		list.radioButtons = new GameObject[0];
		// Two Next and two Previous buttons, each sending its message to the briefing itself.
		briefing.buttonNext = new[] { ConsoleButton("Next1", b, b, "Next", "tNext"), ConsoleButton("Next2", b, b, "Next", "tNext") };
		briefing.buttonPrev = new[] { ConsoleButton("Previous1", b, b, "Previous", "tPrevious"), ConsoleButton("Previous2", b, b, "Previous", "tPrevious") };
		var start = Button("Start", briefing.gameObject, "tStartMission").AddComponent<UI_Button>();
		start.loadScene = true;
		// The mission start loads the scene named "space", found the same way as the battle's.
		start.sceneNum = System.Array.IndexOf(Engine.sceneNames, "space");

		// The trial screen starts active and the first-time screen inactive, both labelled with
		// the same key.
		control.trialScreen = Make.Obj("Trial", menu);
		Make.Label("Text", control.trialScreen, "tTrialInfo");
		control.firsttimeScreen = Make.Obj("FirstTime", menu, false);
		Make.Label("Text", control.firsttimeScreen, "tTrialInfo");
		PilotMenuExtras(menu, control);
	}

	/// <summary>A mode of the pilot menu: the open mode hidden, the new one chosen and shown.</summary>
	static void ModeButton(GameObject button, GameObject menu, eGameModes mode)
	{
		// Three components on one button: hide the open mode, set the new one, then show it
		// through StartPilot.
		Click(button, menu, "HideModes");
		Click(button, menu, "OnModeChanged", (int)mode);
		Click(button, menu, "StartPilot");
	}

	/// <summary>One sphere of the missions list: its number and its title.</summary>
	static GameObject MissionItemPrefab(GameObject parent)
	{
		GameObject item = Make.Obj("MissionItem", parent, false);
		var mission = item.AddComponent<MissionItem>();
		mission.visibleSphere = Make.Obj("Sphere", item);
		mission.textNumber = Make.Text("Number", item);
		mission.textTitle = Make.Text("Title", item);
		mission.textTitle.gameObject.AddComponent<Subtitle>();
		// Only the line's start point carries a LineRenderer; the end and the joint are plain
		// points.
		var path = item.AddComponent<LinePath>();
		path.lineStart = Make.Obj("LineStart", item);
		path.lineStart.AddComponent<LineRenderer>();
		path.lineEnd = Make.Obj("LineEnd", item);
		path.lineJoint = Make.Obj("LineJoint", item).transform;
		return item;
	}
}
