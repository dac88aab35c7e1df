/*
 * Tests the boot chain, the main menu's message box, language buttons, update notice and start
 * buttons, the mission sphere list and the headset screen. The scenes dictionary maps each scene
 * name to an action that builds that scene's objects, and Restart hooks it to
 * SceneManager.sceneLoaded so each load builds its scene. Platform flags, VR mode and Trl are
 * static, so the constructor and Dispose set them back. Menu builds a MainMenu with every field
 * its message box reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Boot, the main menu, its languages and the headset screen (jobs 1 to 5).</summary>
public class MenuTests : EngineTest
{
	/// <summary>
	/// Scene name to the action that builds it when that scene loads; tests may replace an entry
	/// before Restart.
	/// </summary>
	readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

	public MenuTests()
	{
		foreach (string name in new[] { "start", "CloudSave", "mainmenu", "vrheadset", "StartGame" }) scenes[name] = () => { };
		scenes["start"] = () =>
		{
			var app = new GameObject("StartApplication").AddComponent<StartApplication>();
			app.loadingText = new GameObject("Loading");
			// The Steam window is an inactive child, so BootBranches can find it by the path
			// "StartApplication/Steam" once it is shown.
			app.steamNotInitializedWindow = new GameObject("Steam");
			app.steamNotInitializedWindow.transform.parent = app.transform;
			app.steamNotInitializedWindow.SetActive(false);
		};
		scenes["CloudSave"] = () =>
		{
			var cloud = new GameObject("CloudSave");
			cloud.AddComponent<CloudSave_Controller>().game = cloud.AddComponent<CloudSave_Game>();
		};
		// These flags are static and survive between tests, so both the constructor and Dispose
		// clear them.
		Platform.oculus = Platform.steam = Platform.testVersionWithoutSaves = false;
		Player.SetVRMode(false);
		Trl.updatedCHangedSystemLanguageID = false;
		Trl.Test("EN");
	}

	public override void Dispose()
	{
		Platform.oculus = Platform.steam = Platform.testVersionWithoutSaves = false;
		base.Dispose();
	}

	/// <summary>A fresh start of the engine whose scene loads build the scenes of this test.</summary>
	void Restart()
	{
		Engine.Reset(dataFolder);
		Engine.sceneNames = new List<string>(scenes.Keys).ToArray();
		// The lookup happens at load time, so a builder replaced after this line still takes
		// effect.
		SceneManager.sceneLoaded += (scene, mode) => scenes[scene.name]();
	}

	string Boot()
	{
		Restart();
		Engine.LoadFirstScene("start");
		// Three seconds is enough for the boot chain to settle; the active scene is where it
		// stopped.
		Engine.Run(3f);
		return SceneManager.GetActiveScene().name;
	}

	[Fact]
	public void BootGoesThroughTheCloudSaveSceneIntoTheMainMenu()
	{
		Assert.Equal("mainmenu", Boot());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void BootBranches()
	{
		Platform.oculus = true;
		Assert.Equal("StartGame", Boot());
		Assert.True(Player.VR);

		Platform.oculus = false;
		// Boot does not reset the flags, so testVersionWithoutSaves is still true when
		// Platform.steam is set below.
		Platform.testVersionWithoutSaves = true;
		Assert.Equal("mainmenu", Boot());

		// Steam required but not running: loading stops on the Steam window.
		Platform.steam = true;
		Assert.Equal("start", Boot());
		Assert.True(GameObject.Find("StartApplication/Steam").activeSelf);
	}

	/// <summary>A main menu with the fields that Start and the message box read.</summary>
	MainMenu Menu()
	{
		var menu = new GameObject("MainMenu").AddComponent<MainMenu>();
		menu.langButtonArea = new GameObject("Area", typeof(MeshRenderer));
		menu.langButtonPrefab = new GameObject("Language", typeof(MUI_click_CallFunction_str));
		new GameObject("Text", typeof(TextMesh)).transform.parent = menu.langButtonPrefab.transform;
		menu.langButtonBack = new GameObject("Back");
		menu.mainScreen = new GameObject("MainScreen");
		menu.messageBoxWindow = new GameObject("MessageBox");
		menu.messageBoxWindow.SetActive(false);
		// The message box hides mainScreen while it is open;
		// DeletingTheSaveTakesTwoYesAndANoKeepsIt asserts this.
		menu.messageBoxHideWindows = new[] { menu.mainScreen };
		menu.messageBoxText = new GameObject("Text").AddComponent<TextMesh>();
		menu.messageBoxButtonYes = new GameObject("Yes");
		menu.messageBoxButtonNo = new GameObject("No");
		menu.messageBoxButtonClose = new GameObject("Close");
		menu.messageBoxButtonYesReversed = new GameObject("YesReversed");
		menu.messageBoxButtonNoReversed = new GameObject("NoReversed");
		return menu;
	}

	[Fact]
	public void DeletingTheSaveTakesTwoYesAndANoKeepsIt()
	{
		Profile.StoreGameSave("{\"mission\":3}");
		MainMenu menu = Menu();

		// The first Yes only moves to the second warning, which uses the reversed buttons; a No at
		// that point keeps the save. Two Yes in a row remove the save from Profile and its
		// ObscuredPrefs key.
		menu.OnDeleteSave();
		Assert.False(menu.mainScreen.activeSelf);
		Assert.Equal(Trl.Get("tDeleteSaveWarningInfo1"), menu.messageBoxText.text);
		menu.OnMessageBoxYes();
		Assert.Equal(Trl.Get("tDeleteSaveWarningInfo2"), menu.messageBoxText.text);
		Assert.True(menu.messageBoxButtonYesReversed.activeSelf);
		menu.OnMessageBoxNo();
		Assert.True(Profile.HaveGameSave());

		menu.OnDeleteSave();
		menu.OnMessageBoxYes();
		menu.OnMessageBoxYes();
		Assert.False(Profile.HaveGameSave());
		Assert.False(ObscuredPrefs.HasKey(Profile.saveGameName));
	}

	/// <summary>Takes the index that a sphere of the missions list hands on when clicked.</summary>
	class Briefings : MonoBehaviour
	{
		/// <summary>
		/// -1 means that no briefing has been opened yet.
		/// </summary>
		public int opened = -1;
		public void StartBriefing(int index) { opened = index; }
	}

	[Fact]
	public void EachSphereOfTheMissionsListOpensItsOwnBriefing()
	{
		Profile.maxMission = 16;
		var menu = Obj("Menu").AddComponent<Briefings>();
		GameObject story = Obj("Story", null, false);
		var builder = story.AddComponent<MissionSelectBuilder>();
		builder.displayAtOnce = 15;
		builder.positions = Obj("Positions").transform;
		for (int i = 0; i < 16; i++) Obj("P" + i, builder.positions.gameObject);
		GameObject item = builder.prefab = Obj("MissionItem", story);
		var mission = item.AddComponent<MissionItem>();
		mission.visibleSphere = Obj("Sphere", item);
		mission.textNumber = Text("Number", item);
		mission.textTitle = Text("Title", item);
		mission.textTitle.gameObject.AddComponent<Subtitle>();
		var path = item.AddComponent<LinePath>();
		path.lineStart = Obj("LineStart", item);
		path.lineEnd = Obj("LineEnd", item);
		var click = item.AddComponent<MUI_click_CallFunction_int>();
		click.target = menu.gameObject;
		click.function = "StartBriefing";
		story.SetActive(true);

		MUI_click_CallFunction_int[] spheres = story.GetComponentsInChildren<MUI_click_CallFunction_int>();
		Assert.Equal(16, spheres.Length);
		// The fifth sphere hands on index 4 to StartBriefing.
		spheres[4].Click();
		Assert.Equal(4, menu.opened);
	}

	[Fact]
	public void AnUpdateIsAnnouncedOnlyWithANewerVersionAndAStoreLink()
	{
		string server = Path.Combine(dataFolder, "server");
		Directory.CreateDirectory(server);
		File.WriteAllText(Path.Combine(server, "config.txt"), "NewestVersion=1.2\nUpdatesLink_Google=https://example.com/game\n");
		// Clearing the instance lets the new GameConfig take its place; three frames cover the
		// download and the menu's check.
		GameConfig.instance = null;
		new GameObject("GameConfig").AddComponent<GameConfig>().serverUrl = server;
		MainMenu menu = Menu();
		menu.updateAvailableInfo = new GameObject("Update").AddComponent<TextMesh>();
		var link = menu.updateAvailableInfo.gameObject.AddComponent<MUI_click_OpenUrl>();
		Engine.Frames(3);

		Assert.True(menu.updateAvailableInfo.gameObject.activeSelf);
		Assert.Contains("1.2", menu.updateAvailableInfo.text);
		// A click on the notice opens the store link.
		var log = new StringWriter();
		TextWriter stderr = Console.Error;
		// The click logs "OpenURL: " plus the link to standard error, so that stream is captured
		// to check the link.
		Console.SetError(log);
		try { link.Click(); }
		finally { Console.SetError(stderr); }
		Assert.Contains("OpenURL: https://example.com/game", log.ToString());
	}

	[Fact]
	public void SetLanguageRetranslatesEveryText()
	{
		var menu = new GameObject("MainMenu").AddComponent<MainMenu>();
		var label = new GameObject("Label").AddComponent<TextMesh>();
		label.text = "tExit";
		label.gameObject.AddComponent<Subtitle>();
		var hidden = new GameObject("Hidden").AddComponent<TextMesh>();
		hidden.text = "tBack";
		hidden.gameObject.AddComponent<Subtitle>();
		// Both labels are translated during one frame, then one is deactivated; SetLanguage still
		// retranslates the inactive one and saves the choice to PlayerPrefs.
		Engine.Frames(1);
		hidden.gameObject.SetActive(false);
		Assert.Equal("Exit", label.text);

		menu.SetLanguage("PL");

		Assert.Equal("Wyjście", label.text);
		Assert.Equal("Wstecz", hidden.text);
		Assert.Equal("PL", PlayerPrefs.GetString(GameConfig.languagePlayerProfileKey));
	}

	[Fact]
	public void TheFlatStartGoesStraightToThePilotMenuAndTheVRStartThroughTheHeadsetScreen()
	{
		Restart();
		Engine.LoadFirstScene("mainmenu");
		// The flat start leads to StartGame with VR off; the VR start leads to vrheadset with VR
		// on.
		Menu().OnStartGame();
		Engine.Run(1f);
		Assert.Equal(("StartGame", false), (SceneManager.GetActiveScene().name, Player.VR));

		Engine.LoadFirstScene("mainmenu");
		Menu().OnStartGameVR();
		Engine.Run(1f);
		Assert.Equal(("vrheadset", true), (SceneManager.GetActiveScene().name, Player.VR));
	}

	[Fact]
	public void TheHeadsetScreenLeadsToTheGameOrBackToTheMenuWithoutVR()
	{
		scenes["vrheadset"] = () =>
		{
			var headset = new GameObject("HeadsetMessage").AddComponent<HeadsetMessage>();
			headset.scene2D = new GameObject("2D");
			headset.scene3D = new GameObject("3D");
		};
		Restart();
		Player.SetVRMode(true);
		// With HeadsetMessage set to 1 the screen goes on to StartGame and keeps VR. With 0 it
		// returns to mainmenu, turns VR off and stores 0 under "VRMode".
		PlayerPrefs.SetInt("HeadsetMessage", 1);
		Engine.LoadFirstScene("vrheadset");
		Engine.Run(6f);
		Assert.Equal("StartGame", SceneManager.GetActiveScene().name);
		Assert.True(Player.VR);

		PlayerPrefs.SetInt("HeadsetMessage", 0);
		Engine.LoadFirstScene("vrheadset");
		Engine.Run(6f);
		Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
		Assert.False(Player.VR);
		Assert.Equal(0, PlayerPrefs.GetInt("VRMode"));
	}
}
