// The scenes of the build and their objects: what the engine's scene files hold, built in code
// with only the fields that the scripts read. Art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

static partial class Scenes
{
	static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
	{
		{ LoadingLevel.levelStart, Start },
		{ LoadingLevel.levelLoading, Loading },
		{ CloudSave_Config.cloudSaveSceneName, CloudSave },
		{ LoadingLevel.levelMainMenu, MainMenuScene },
		{ LoadingLevel.levelHeadsetScreen, Headset },
		{ LoadingLevel.levelStartGame, StartGame },
		{ "sceneLoader", SceneLoaderScene },
		{ "space", Space },
		{ LoadingLevel.levelSpaceBattle, SpaceBattleScene },
	};

	/// <summary>The build's scene list, the layers of the project settings, the prefabs; then each load builds its scene.</summary>
	public static void Install()
	{
		Engine.sceneNames = new List<string>(builders.Keys).ToArray();
		Engine.NameLayer(8, "PlayerShip");
		Engine.NameLayer(9, "EnemyShip");
		Engine.NameLayer(10, "SpaceStation");
		Engine.NameLayer(11, "Universe");
		// A mission's flow reads the ship that its spawners make on their Start.
		Engine.SetExecutionOrder(typeof(Spawner), -100);
		// The menu input takes the fingers on its objects before the touch stick looks for a free one.
		Engine.SetExecutionOrder(typeof(MUI_Input_Multi), -50);
		Prefabs.Register();
		SceneManager.sceneLoaded += (scene, mode) => builders[scene.name]();
	}

	/// <summary>The mission that the space scene's loader names (what it loads when the scene is opened by itself).</summary>
	public static int loaderMission = 1;

	/// <summary>GameConfig's server: the GAME_SERVER setting, else the server folder shipped beside Host.</summary>
	static string ServerUrl()
	{
		return Environment.GetEnvironmentVariable("GAME_SERVER") ?? new Uri(Path.Combine(AppContext.BaseDirectory, "server")).AbsoluteUri;
	}

	static void Start()
	{
		var app = Make.Add<StartApplication>("StartApplication");
		app.loadingText = Make.Label("Loading", app.gameObject, "tLoading").gameObject;
		app.steamNotInitializedWindow = Make.Obj("SteamNotInitialized", app.gameObject, false);

		Make.Add<GameConfig>("GameConfig").serverUrl = ServerUrl();

		GameObject music = Make.Obj("Music");
		music.AddComponent<AudioSource>();
		var manager = music.AddComponent<MusicManager>();
		manager.clipMenu = new[] { Make.Clip("menu_1"), Make.Clip("menu_2") };
		manager.clipExploration = new[] { Make.Clip("exploration_1"), Make.Clip("exploration_2") };
		manager.clipBattle = new[] { Make.Clip("battle_1"), Make.Clip("battle_2") };
	}

	static void Loading()
	{
		var loading = Make.Add<LoadingLevel>("Loading");
		loading.progressGroup = Make.Obj("Progress", loading.gameObject);
		loading.progressBar = Make.Obj("Bar", loading.progressGroup);
		loading.progressBar.AddComponent<MeshRenderer>();
		Make.Label("Text", loading.progressGroup, "tLoading");
	}

	static void CloudSave()
	{
		GameObject cloud = Make.Obj("CloudSave");
		cloud.AddComponent<CloudSave_Controller>().game = cloud.AddComponent<CloudSave_Game>();
	}

	static void SceneLoaderScene()
	{
		Make.Add<SceneLoader>("SceneLoader");
	}
}
