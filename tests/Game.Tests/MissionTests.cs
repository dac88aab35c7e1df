using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Playing a mission (job 9): the tutorial (Mission_2) from its start to its end in a space scene
/// built as Host builds it (Host/SpaceScenes.cs, Host/Prefabs.Missions.cs), the turns of missions 8,
/// 10 and 11 that hang on the ships lost in their battles, and the rules the missions rest on:
/// unlocking, the loader, the checkpoint and leaving a mission.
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
		player.weapon = new[] { null, Obj("RocketLauncher", root, false), Obj("Laser", root, false) }; // the missions fill its rockets
		player.weapon[1].AddComponent<Cannon>();
		fly.truster = new[] { Obj("Flame", root).transform };
		fly.throttleSlider = Obj("Throttle", root).AddComponent<ThrottleSlider>();
		fly.enabled = false; // the flight itself is the flying job's; here the mission moves the ship
		Obj("Main Camera", root).AddComponent<Camera>().tag = "MainCamera";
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

	/// <summary>An AI ship as Host's Ship builds it (Host/Prefabs.Space.cs), saved as the asset "Ships/" + name.</summary>
	static GameObject ShipAsset(string name, hullType type = hullType.Fighter)
	{
		Engine.AddResource("Ships/Engines/Engine_1", () => new GameObject("Engine_1"));
		Engine.AddResource("Effects/Expl_Fighter", () =>
		{
			GameObject fx = Obj("Expl_Fighter");
			fx.AddComponent<AudioSource>();
			fx.AddComponent<FX_Effect>().particle = new ParticleSystem[0];
			return fx;
		});
		Engine.AddResource("Effects/JumpOut", () => new GameObject("JumpOut"));
		Engine.AddResource("Missiles/Green", () =>
		{
			GameObject missile = Rendered("Green");
			missile.AddComponent<Collider>().isTrigger = true;
			missile.AddComponent<Rigidbody>().isKinematic = true;
			missile.AddComponent<Missile>().type = eMissileType.green;
			return missile;
		});
		Engine.AddResource("Ships/" + name, () =>
		{
			GameObject go = Rendered(name);
			go.AddComponent<Rigidbody>();
			go.AddComponent<Party>().party = eParty.enemy;
			go.AddComponent<Hull>().type = type;
			var engine = go.AddComponent<ShipEngine>();
			engine.speed = 40f;
			engine.frontCollidePoint = Obj("Front", go).transform;
			engine.engine = new[] { Obj("EngineMount", go).transform };
			var cannon = go.AddComponent<ShipAI>().cannon = Obj("Cannon", go).AddComponent<Cannon>();
			cannon.barrel = new[] { Obj("Barrel", cannon.gameObject).transform };
			cannon.missile = Resources.Load("Missiles/Green") as GameObject;
			go.AddComponent<ShipJumpOut>().jumpOutFXprefab = Resources.Load("Effects/JumpOut") as GameObject;
			return go;
		});
		return Resources.Load("Ships/" + name) as GameObject;
	}

	/// <summary>A spawner of the prefab (Host's Spawner, Ally for the player's side).</summary>
	static Spawner Spawner(GameObject parent, GameObject prefab, eParty party = eParty.none, bool active = true)
	{
		var spawner = Obj(prefab.name, parent, active).AddComponent<Spawner>();
		spawner.prefab = prefab;
		spawner.assignParty = party;
		return spawner;
	}

	/// <summary>A held squadron of two ships in one wave.</summary>
	static Squadron Squadron(GameObject parent, GameObject ship)
	{
		var squadron = Obj("Squadron", parent).AddComponent<Squadron>();
		squadron.prefab = new[] { ship, ship };
		squadron.waves = 1f;
		squadron.hold = true;
		return squadron;
	}

	/// <summary>Plays for some seconds or until done, closing each console as the pilot does.</summary>
	static void Play(float seconds, System.Func<bool> done = null)
	{
		for (float t = 0f; t < seconds && !(done != null && done()); t += 0.1f)
		{
			if (ShipConsole.IsVisible()) ShipConsole.CloseConsole();
			Engine.Run(0.1f);
		}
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
	public void TheEscortGoesOnToThePortalJumpWhenTheFrigateFallsInItsAttack()
	{
		SpaceScene();
		GameObject go = Obj("Mission11(Clone)", null, false);
		var m = go.AddComponent<Mission_11>();
		m.location = new[] { 102, 200, 101 };
		m.loc1 = Obj("Loc1", go);
		m.loc2 = Obj("Loc2", go);
		m.loc3 = Obj("Loc3", go);
		m.start = Obj("Start", m.loc1).transform;
		m.enforcer = Spawner(go, ShipAsset("Corvette", hullType.Corvette), eParty.friend);
		GameObject transporter = ShipAsset("Transporter", hullType.Transporter);
		transporter.AddComponent<CargoHolder>();
		m.transporter = Spawner(go, transporter, eParty.friend);
		GameObject frigate = ShipAsset("Frigate", hullType.Corvette);
		frigate.AddComponent<ShowHideEngines>().engines = Obj("Engines", frigate);
		m.sFrigate = Spawner(m.loc1, frigate, active: false);
		go.SetActive(true);
		Play(20f, () => m.sFrigate.ship && !m.sFrigate.ship.GetComponent<ShowHideEngines>().engines.activeSelf); // out of the portal, its console read
		Player.SetPos(m.sFrigate.ship.transform.position); // the pilot closes in; the frigate attacks
		Engine.Run(2f);
		m.sFrigate.ship.GetComponent<Hull>().Hit(new DamageInfo { damage = 1000f, weapon = Weapon.plasmaCannon, issuer = WeaponIssuer.player });
		Portal portal = LocationsManager.GetPortal();
		Play(60f, () => portal.allowPlayerJump); // the transporter goes through, the pilot reads the console
		Assert.True(portal.allowPlayerJump);
		Assert.DoesNotContain(Engine.errors, e => e.Contains("Mission_11"));
	}

	[Fact]
	public void TheGateBattleCallsTheAlliesOnlyOnceFewerThanHalfTheEnemiesLive()
	{
		Player player = SpaceScene();
		GameObject go = Obj("Mission8(Clone)", null, false);
		var m = go.AddComponent<Mission_8>();
		m.location = new[] { 101, 102, 101 };
		m.loc1 = Obj("Loc1", go);
		m.loc2 = Obj("Loc2", go);
		m.loc3 = Obj("Loc3", go);
		m.beams = new GameObject[0];
		m.start = Obj("Start", m.loc1).transform;
		GameObject fighter = ShipAsset("Fighter");
		m.sqEnemy = new[] { Squadron(m.loc2, fighter), Squadron(m.loc2, fighter) };
		m.sqAlly = Squadron(m.loc2, ShipAsset("AllyFighter"));
		m.portal300 = Spawner(m.loc2, ShipAsset("PortalShip", hullType.Corvette), eParty.friend);
		go.SetActive(true);
		Play(1f);
		player.SendMessage("ProceedHiperjump", 102); // what Navigation starts once the ship faces the open gate
		Play(30f, () => m.sqEnemy[1].IsDeployed()); // the battle's console read, both squadrons out
		Engine.Run(2f);
		var enemies = new Queue<GameObject>(Object.FindObjectsOfType(typeof(Hull)).Select(h => ((Hull)h).gameObject).Where(s => s.name.StartsWith("Fighter")));
		Assert.Equal(4, enemies.Count);
		for (int alive = 3; alive >= 1; alive--)
		{
			Object.Destroy(enemies.Dequeue());
			Engine.Run(2f);
			Assert.Equal(alive >= 2, m.sqAlly.hold); // the allies come once fewer than half of the four live
		}
	}

	[Fact]
	public void TheRescueSendsTheSecondPilotToTheGravitorOnceTheFirstIsLost()
	{
		Player player = SpaceScene();
		Obj("PilotVoiceManager").AddComponent<PilotVoiceManager>();
		Obj("CrewButton").AddComponent<CrewButton>();
		GameObject radar = Rendered("Radar");
		radar.AddComponent<MeshFilter>().mesh = new Mesh();
		var contacts = radar.AddComponent<Radar>();
		contacts.eye = radar.transform;
		contacts.colorTable = new[] { Color.white, Color.green, Color.red, Color.yellow };
		Engine.AddResource("QuadPrefab", () => Rendered("Quad"));
		GameObject go = Obj("Mission10(Clone)", null, false);
		var m = go.AddComponent<Mission_10>();
		m.location = new[] { 101, 102, 200 };
		m.loc1 = Obj("Loc1", go);
		m.loc2 = Obj("Loc2", go);
		m.loc3 = Obj("Loc3", go);
		m.start = Obj("Start", m.loc1).transform;
		var crew = new ShipAI[2];
		for (int id = 1; id <= 2; id++) // Host's CrewShip: a friendly fighter, its cannon on the hull
		{
			ShipAI ai = crew[id - 1] = Object.Instantiate(ShipAsset("Fighter"), go.transform).GetComponent<ShipAI>();
			ai.name = "army_Recruit" + id;
			ai.transform.position = new Vector3(id * 100f - 150f, 0f, 300f);
			ai.GetComponent<Party>().party = eParty.friend;
			ai.crewMemberID = id;
			ai.cannon = ai.gameObject.AddComponent<Cannon>();
			ai.cannon.barrel = new[] { Obj("Barrel", ai.gameObject).transform };
			ai.cannon.missile = Resources.Load("Missiles/Green") as GameObject;
			ai.gameObject.AddComponent<ScreenQuad>();
			var member = ai.gameObject.AddComponent<CrewMemberBehaviour>();
			member.memberID = id;
			member.recrute = true;
			ai.gameObject.SetActive(false);
		}
		(m.crewMember1, m.crewMember2) = (crew[0], crew[1]);
		m.sqEnemy = Squadron(m.loc2, ShipAsset("Fighter"));
		m.sqEnemy.hold = false;
		m.frigate = Spawner(m.loc2, ShipAsset("Corvette", hullType.Corvette));
		m.gravitor = Spawner(m.loc2, ShipAsset("Gravitor", hullType.Corvette));
		m.gravitorFriend = Spawner(m.loc2, m.gravitor.prefab, eParty.friend, false);
		m.shotSfx = m.loc2.AddComponent<AudioSource>();
		go.SetActive(true);
		Play(1f);
		Player.SetPos(m.crewMember1.transform.position); // both stranded pilots join the crew
		Play(2f);
		player.SendMessage("ProceedHiperjump", 102); // to the battle
		Play(20f, () => m.sqEnemy.IsDeployed());
		m.crewMember1.GetComponent<Hull>().Hit(new DamageInfo { damage = 1000f, weapon = Weapon.plasmaCannon, issuer = WeaponIssuer.enemy });
		foreach (Object hull in Object.FindObjectsOfType(typeof(Hull)))
			if (hull.name.StartsWith("Fighter") || hull.name.StartsWith("Corvette")) Object.Destroy(((Hull)hull).gameObject);
		Engine.Run(3f);
		Player.SetPos(m.gravitor.ship.transform.position - new Vector3(0f, 0f, 300f)); // the pilot closes in on the Gravitor
		Play(5f, () => !m.gravitor.ship.activeSelf); // it surrenders: the friendly one takes its place
		Engine.Frames(2);
		Assert.False(m.crewMember1.gameObject.activeSelf);
		Assert.InRange(Vector3.Distance(m.crewMember2.transform.position, Player.Pos() - Player.Up() * 100f), 0f, 10f);
		Assert.DoesNotContain(Engine.errors, e => e.Contains("Mission_10"));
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

		// A narrow panel (Host gives the text a MUI_LineBreak) breaks the same text into more than two pages:
		// Previous steps back one page from each of them.
		briefing.text.gameObject.AddComponent<MUI_LineBreak>().width = 4f; // 20 characters a line
		Profile.currentMissionIndex = 1;
		briefing.Prepare();
		var pages = new List<string> { briefing.text.text };
		while (!briefing.buttonClose.activeSelf)
		{
			briefing.Next();
			pages.Add(briefing.text.text);
		}
		Assert.True(pages.Count > 2 && pages[1] != pages[2]);
		for (int page = pages.Count - 2; page >= 0; page--)
		{
			briefing.Previous();
			Assert.Equal(pages[page], briefing.text.text);
		}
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
