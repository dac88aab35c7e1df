using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Playing a mission (job 9): the tutorial (Mission_2) from its start to its end in a space scene
/// built as Host builds it (Host/SpaceScenes.cs, Host/Prefabs.Missions.cs), and the rules the
/// missions rest on: unlocking, the loader, the checkpoint and leaving a mission.
/// </summary>
public class MissionTests : EngineTest
{
	public MissionTests()
	{
		AntiCheat.Initialize();
		Profile.initialized = true;
		Profile.ClearSaveData();
		Profile.maxMission = 1;
		Player.SetVRMode(false);
		MissionLoader.missionObject = null;
		Engine.sceneNames = new[] { "space", "StartGame", "sceneLoader" };
		SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "sceneLoader") new GameObject("SceneLoader").AddComponent<SceneLoader>(); };
	}

	/// <summary>An object that wakes only once its fields are set (as the engine wakes a loaded scene).</summary>

	/// <summary>The space scene's pieces that Mission_2 reads: the player's ship, console, message line and the map.</summary>
	static Player SpaceScene()
	{
		GameObject m = LocationsMap((101, new Vector3(0f, 0f, -40f)), (102, new Vector3(0f, 0f, 40f)), (200, new Vector3(0f, 0f, 540f))).gameObject;
		m.SetActive(true);
		Engine.AddResource("Locations/Location_102", () =>
		{
			var location = new GameObject("Location_102");
			GameObject p = Obj("Portal", location);
			p.AddComponent<AudioSource>();
			var portal = p.AddComponent<Portal>();
			portal.auraObject = Obj("Aura", p);
			portal.tunnelPrefab = new GameObject("Tunnel");
			return location;
		});

		GameObject root = Obj("Player", null, false);
		root.AddComponent<Rigidbody>().drag = 1f;
		root.AddComponent<AudioSource>();
		var player = root.AddComponent<Player>();
		var fly = root.AddComponent<FlyPlayer>();
		var navigation = root.AddComponent<Navigation>();
		player.shipPivot = fly.ship = navigation.shipPivot = Obj("Ship", root).transform;
		player.cannonComponent = new Cannon[0];
		fly.truster = new[] { Obj("Flame", root).transform };
		fly.throttleSlider = Obj("Throttle", root).AddComponent<ThrottleSlider>();
		fly.enabled = false; // the flight itself is the flying job's; here the mission moves the ship
		navigation.flyPrt = root.AddComponent<ParticleSystem>();
		navigation.text = Text("JumpTarget", root);
		navigation.progress = Rendered("Progress", root);
		navigation.speedWarning = Obj("SpeedWarning", root);
		navigation.hiperspace = Obj("Hiperspace", root);
		navigation.gatePrefab = navigation.longRangeGatePrefab = Obj("GatePrefab");
		root.SetActive(true);

		ShipConsoleScreen();
		MessageLine();
		return player;
	}

	/// <summary>The tutorial's objects (Host's Missions/Mission2): three satellites, a squadron and two locations' pieces.</summary>
	static (Mission_2, Hull[]) Tutorial()
	{
		GameObject go = Obj("Mission2(Clone)", null, false);
		var mission = go.AddComponent<Mission_2>();
		mission.location = new[] { 101, 102, 200 };
		mission.loc1 = Obj("Loc1", go);
		mission.loc2 = Obj("Loc2", go);
		mission.portalQuad = Obj("PortalQuad", go);
		mission.start = Rendered("Start", mission.loc1).transform;
		mission.squadron = Obj("Squadron", mission.loc1).AddComponent<Squadron>();
		mission.squadron.prefab = new GameObject[0];
		var satellites = new Hull[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject satellite = Obj("Satellite", mission.loc1, false);
			satellite.tag = "Objective";
			satellite.AddComponent<Party>();
			satellites[i] = satellite.AddComponent<Hull>();
			satellite.SetActive(true);
		}
		go.SetActive(true);
		return (mission, satellites);
	}

	[Fact]
	public void TheTutorialRunsToItsEndUnlocksTheNextMissionAndGoesBackToThePilotMenu()
	{
		Profile.currentMissionIndex = 2; // the briefing of the third sphere (MenuControl.StartBriefing)
		Player player = SpaceScene();
		var (mission, satellites) = Tutorial();
		Engine.Frames(2);
		Assert.True(ShipConsole.IsVisible() && Player.docked);
		Assert.Equal(101, Player.GetLocation());

		ShipConsole.CloseConsole();
		player.shipPivot.Rotate(0f, 10f, 0f); // the pilot turns the ship
		Player.Undock(); // the base's gate lets the ship out
		Engine.Run(6f);
		foreach (Hull satellite in satellites) // the player's missiles (Missile.OnTriggerEnter)
			satellite.Hit(new DamageInfo { damage = 1000f, weapon = Weapon.plasmaCannon, issuer = WeaponIssuer.player });
		Engine.Run(25f);

		player.SendMessage("ProceedHiperjump", 102); // what Navigation starts once the ship faces the open gate
		Engine.Run(5f);
		Assert.Equal(102, Player.GetLocation());
		Assert.True(ShipConsole.IsVisible());
		ShipConsole.CloseConsole();
		Portal portal = LocationsManager.GetPortal();
		Player.SetPos(portal.transform.position - new Vector3(0f, 0f, 400f));
		Engine.Run(1f);
		Player.SetPos(portal.transform.position - new Vector3(0f, 0f, 50f)); // the portal pulls the ship in
		Engine.Run(5f);
		Assert.Equal(200, Player.GetLocation());
		Assert.True(mission.loc2.activeSelf);

		Player.Dock(); // the base's gate of loc2 docks the arriving ship
		Engine.Run(4f);
		Assert.True(ShipConsole.IsVisible());
		ShipConsole.CloseConsole();
		Engine.Run(2f);
		Assert.Equal("StartGame", SceneManager.GetActiveScene().name);
		Assert.Equal(4, Profile.maxMission);
		Profile.Load();
		Assert.Equal(4, Profile.maxMission);
		Assert.Equal(3, Profile.currentMissionIndex);
	}

	[Fact]
	public void TheRingCourseEndsOnceThePilotHasFlownThroughEveryRingInTurn()
	{
		Profile.currentMissionIndex = 0;
		SpaceScene();
		GameObject go = Obj("Mission1(Clone)", null, false);
		var mission = go.AddComponent<Mission_rings>();
		mission.location = 101; // a location of this map
		mission.start = Obj("Start", go).transform;
		mission.rings = Obj("Rings", go);
		Transform first = Obj("Ring0", mission.rings).transform, second = Obj("Ring1", mission.rings).transform;
		first.position = new Vector3(0f, 0f, 300f);
		second.position = new Vector3(0f, 0f, 600f);
		go.SetActive(true);
		Engine.Frames(2);
		ShipConsole.CloseConsole();
		Player.SetPos(second.position); // the second ring before the first counts for nothing
		Engine.Run(2f);
		Assert.True(second.gameObject.activeSelf);
		Player.SetPos(first.position);
		Engine.Frames(2);
		Player.SetPos(second.position);
		Engine.Run(2f);
		Assert.Equal("StartGame", SceneManager.GetActiveScene().name);
		Assert.Equal(2, Profile.maxMission);
	}

	[Fact]
	public void UnlockingMovesToTheNextMissionWithinTheTableAndNeverLowersProgress()
	{
		Profile.currentMissionIndex = 0;
		Profile.maxMission = 5;
		MissionCheckpoint.Load(0);
		MissionSelect.ActivateNextMission(); // replaying the first mission
		Assert.Equal((1, 5, false), (Profile.currentMissionIndex, Profile.maxMission, MissionCheckpoint.HasCheckpoint()));

		Profile.currentMissionIndex = 15; // the last mission of the table (mission 9)
		MissionSelect.ActivateNextMission();
		Assert.Equal((15, 16), (Profile.currentMissionIndex, Profile.maxMission));

		Profile.maxMission = 0;
		Profile.currentMissionIndex = 7;
		MissionSelect.ValidateMaxMission();
		Assert.Equal((0, 1), (Profile.currentMissionIndex, Profile.maxMission));
		Assert.Equal((2, 2, -1), (MissionSelect.GetMissionNumber(2), MissionSelect.GetMissionIndex(2), MissionSelect.GetMissionNumber(16)));
	}

	[Fact]
	public void TheLoaderInstantiatesTheChosenMissionOrLogsAMissingOneAndKeepsOnlyItsCheckpoint()
	{
		Engine.AddResource("Missions/Mission3", () => new GameObject("Mission3"));
		Profile.currentMissionIndex = 3; // mission 3
		MissionCheckpoint.Load(3);
		new GameObject("MissionLoader").AddComponent<MissionLoader>();
		Assert.Equal("Mission3(Clone)", MissionLoader.missionObject.name);
		Assert.True(MissionCheckpoint.HasCurrentMission()); // resumed from its checkpoint

		MissionLoader.missionObject = null;
		Profile.currentMissionIndex = 2; // mission 2: not registered, and another mission's checkpoint
		new GameObject("MissionLoader").AddComponent<MissionLoader>();
		Assert.Null(MissionLoader.missionObject);
		Assert.Contains("Mission not found: Missions/Mission2", Engine.errors);
		Assert.False(MissionCheckpoint.HasCheckpoint());
	}

	[Fact]
	public void TheBriefingPagesItsTextAndTellsOfACheckpoint()
	{
		// The pilot menu's briefing (Host/MenuScenes.cs): its buttons are pressed as MenuControl's and the player's clicks do.
		GameObject b = Obj("Briefing", null, false);
		var briefing = b.AddComponent<Briefing>();
		briefing.text = Text("Text", b);
		briefing.checkpointText = Text("Checkpoint", b);
		briefing.buttonClose = Obj("Close", b);
		briefing.buttonNext = new[] { Obj("Next1", b), Obj("Next2", b) };
		briefing.buttonPrev = new[] { Obj("Previous1", b), Obj("Previous2", b) };
		b.SetActive(true);

		Profile.currentMissionIndex = 1; // mission 15: eleven lines
		MissionCheckpoint.Load(1);
		briefing.Prepare();
		Assert.StartsWith("Test your ship", briefing.text.text);
		Assert.Equal(10, briefing.text.text.Split('\n').Length);
		Assert.Equal("A checkpoint is saved: the mission goes on from there.", briefing.checkpointText.text);
		Assert.True(briefing.buttonNext[1].activeSelf && !briefing.buttonClose.activeSelf && !briefing.buttonPrev[1].activeSelf);
		briefing.Next();
		Assert.Equal("Good luck, pilot.", briefing.text.text);
		Assert.True(briefing.buttonClose.activeSelf && briefing.buttonPrev[0].activeSelf && !briefing.buttonNext[0].activeSelf);
		briefing.Previous();
		Assert.StartsWith("Test your ship", briefing.text.text);
		briefing.Next();
		briefing.Next(); // Next on the last page closes
		Assert.False(b.activeSelf);

		b.SetActive(true);
		Profile.currentMissionIndex = 2; // another mission's checkpoint is dropped when this one starts
		briefing.Prepare();
		Assert.Equal("Starting this mission drops the checkpoint of another one.", briefing.checkpointText.text);
		MissionCheckpoint.Clear();
		briefing.Prepare();
		Assert.False(briefing.checkpointText.gameObject.activeSelf);
	}

	[Fact]
	public void ASpaceSceneOpenedDirectlyLoadsTheMissionItsLoaderNames()
	{
		// Missions 100, 101 and 999 are in no sphere of the list: the loader's own number picks them.
		Profile.initialized = false;
		Engine.AddResource("Missions/Mission999", () => new GameObject("Mission999"));
		GameObject go = Obj("MissionLoader", null, false);
		go.AddComponent<MissionLoader>().mission = 999;
		go.SetActive(true);
		Assert.Equal("Mission999(Clone)", MissionLoader.missionObject.name);
		Assert.Equal(-1, Profile.currentMissionIndex);
	}

	[Fact]
	public void ACheckpointIsSetForTheCurrentMissionAndShownForFourSeconds()
	{
		Profile.currentMissionIndex = 4;
		GameObject go = Obj("MissionCheckpoint", null, false);
		var checkpoint = go.AddComponent<MissionCheckpoint>();
		checkpoint.infoText = Text("Info", go);
		checkpoint.infoText.gameObject.AddComponent<MUI_OpenClose>().hideWhenClosed = true;
		go.SetActive(true);
		Engine.Frames(1);
		Assert.False(checkpoint.infoText.gameObject.activeSelf);

		MissionCheckpoint.SetCheckpoint();
		Assert.True(checkpoint.infoText.gameObject.activeSelf);
		Assert.Equal(4, MissionCheckpoint.GetSave());
		// The notice fades in, stays, and fades out after four seconds.
		Engine.Run(3.9f);
		Assert.True(checkpoint.infoText.gameObject.activeSelf);
		Assert.Equal(1f, checkpoint.infoText.color.a);
		Engine.Run(0.7f);
		Assert.False(checkpoint.infoText.gameObject.activeSelf);
		Profile.currentMissionIndex = 5;
		Assert.False(MissionCheckpoint.HasCurrentMission());
		MissionCheckpoint.Clear();
		Assert.False(MissionCheckpoint.HasCheckpoint());
	}

	[Fact]
	public void AbortingLeavesTheMissionOnceAndReturnsToThePilotMenu()
	{
		Profile.currentMissionIndex = 2;
		var aborter = new GameObject("MissionAborter").AddComponent<MissionAborter>();
		aborter.SendMessage("AbortMission");
		aborter.SendMessage("AbortMission"); // a second click while leaving does nothing more
		Assert.Equal(-1, Profile.currentMissionIndex);
		Engine.Run(1f); // the fade
		Assert.Equal("sceneLoader", SceneManager.GetActiveScene().name);
		Engine.Frames(3);
		Assert.Equal("StartGame", SceneManager.GetActiveScene().name);
	}
}
