using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Navigation (job 15) and the space battle (job 16) on objects built as Host builds them
/// (Host/SpaceScenes.cs, Host/BattleScene.cs, Host/Prefabs.Battle.cs): jumps through gates with the
/// sky of each location, a portal taking a ship in and out, and a battle of each type to its end.
/// </summary>
public class NavigationTests : EngineTest
{
	public NavigationTests()
	{
		Player.VR = true; // the main menu's start turns VR on: the throttle follows the mission's speed
		Player.useJoystick = false;
		LocationsManager.startLocation = 101;
		Engine.sceneNames = new[] { "SpaceBattle", "StartGame" };
		Engine.NameLayer(8, "PlayerShip");
		// An open crew menu stops the ship; one left open by another test would still count.
		typeof(CrewMenu).GetField("visible", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
	}

	/// <summary>Unloads the scene, so that the hulls and menus of these tests do not linger in the game's statics.</summary>
	public override void Dispose()
	{
		SceneManager.LoadScene("StartGame");
		Engine.Frame();
		base.Dispose();
	}

	/// <summary>The map (hub 100 with 101, 102, 103 around it and a star), the LocationsManager with its two cubemaps, the cockpit's console, message line and radar.</summary>
	static CubemapRenderer[] Space()
	{
		LocationsManager manager = LocationsMap((100, Vector3.zero), (101, new Vector3(0f, 0f, -40f)), (102, new Vector3(0f, 0f, 40f)), (103, new Vector3(-40f, 0f, 0f)));
		GameObject m = manager.gameObject;
		GameObject star = GameObject.Find("Star");
		star.transform.position = new Vector3(0f, 150f, 0f);
		var colors = star.GetComponent<Star>();
		(colors.nebulaColor1, colors.nebulaColor2) = (Color.black, Color.white);
		var sky = new CubemapRenderer[2];
		for (int i = 0; i < 2; i++)
		{
			sky[i] = manager.spaceBox.AddComponent<CubemapRenderer>();
			sky[i].id = i;
			sky[i].cubeCamera = manager.cubeCamera;
			sky[i].mat = new[] { new Material("SpaceBox" + i) };
		}
		m.SetActive(true);

		ShipConsoleScreen();
		MessageLine();
		GameObject radar = Rendered("Radar");
		radar.AddComponent<MeshFilter>().mesh = new Mesh { name = "radar" };
		var r = radar.AddComponent<Radar>();
		r.eye = radar.transform;
		r.colorTable = new[] { Color.white, Color.green, Color.red, Color.yellow };
		return sky;
	}

	/// <summary>The player's ship: its flight, navigation (gates, tunnel, the jump's texts) and the rocket launcher that SetMaxRockets fills.</summary>
	static (Player, Navigation) Ship()
	{
		GameObject root = Obj("Player", null, false);
		root.layer = 8;
		root.AddComponent<Rigidbody>().drag = 1f;
		root.AddComponent<AudioSource>();
		root.AddComponent<Party>().party = eParty.friend;
		var player = root.AddComponent<Player>();
		var fly = root.AddComponent<FlyPlayer>();
		var navigation = root.AddComponent<Navigation>();
		player.shipPivot = fly.ship = navigation.shipPivot = Obj("Ship", root).transform;
		var rockets = Obj("Rockets", root).AddComponent<Cannon>();
		rockets.enabled = false;
		rockets.barrel = new Transform[0];
		player.weapon = new[] { rockets.gameObject, rockets.gameObject };
		player.cannonComponent = new Cannon[0];
		fly.truster = new[] { Obj("Flame", root).transform };
		fly.textSpeed = Text("Speed", root);
		fly.textThrottle = Text("Throttle", root);
		fly.throttleSlider = Obj("Throttle", root).AddComponent<ThrottleSlider>();
		fly.throttleSlider.square = Obj("Square", root).transform;
		navigation.flyPrt = root.AddComponent<ParticleSystem>();
		navigation.text = Text("JumpTarget", root);
		navigation.progress = Rendered("Progress", root);
		navigation.speedWarning = Obj("SpeedWarning", root);
		navigation.hiperspace = Obj("Hiperspace", root);
		navigation.gatePrefab = navigation.longRangeGatePrefab = Obj("Gate", null, false);
		navigation.warpTunnelPrefab = Obj("WarpTunnel", null, false);
		root.SetActive(true);
		return (player, navigation);
	}

	[Fact]
	public void AGateAimedAtSpeedChargesTheJumpWhichLoadsTheNextLocationAndItsSky()
	{
		CubemapRenderer[] sky = Space();
		var (player, navigation) = Ship();
		Engine.Frames(2);
		Navigation.AddLocations(new[] { 102, 103 });
		Navigation.Enable();
		Player.SetSpeed(0f); // the ship stands still, aimed at the gate to 102 (straight ahead)
		Engine.Run(3f);
		Assert.True(navigation.speedWarning.activeSelf); // too slow to jump: only the warning shows
		Assert.Equal("", navigation.text.text);

		Player.SetSpeed(1f);
		for (int i = 0; i < 400 && navigation.text.text == ""; i++) Engine.Frame();
		Assert.Equal(Trl.Get("tLocationName102"), navigation.text.text); // at half speed the gate's location is aimed at and charges
		Engine.Run(6f);
		Assert.Equal(102, Player.GetLocation());
		Assert.True(player.transform.position.z < -1500f); // the ship comes in 2000 back along its jump
		Assert.NotNull(sky[0].cubemap); // both cubemaps of the new location's sky are rendered
		Assert.NotNull(sky[1].cubemap);
		Renderer[] nebulas = System.Array.FindAll(sky[0].transform.parent.gameObject.GetComponentsInChildren<Renderer>(true), r => r.name == "Nebula(Clone)");
		Assert.Contains(nebulas, nebula => nebula.material.GetColor("_Color").r > 0f); // a nebula's colour lies between its star's two

		// From 102 the only gate leads to 103, back and to the left: the pilot turns toward it.
		player.shipPivot.rotation = Quaternion.LookRotation(LocationsManager.DirectionTo(103));
		Engine.Run(10f);
		Assert.Equal(103, Player.GetLocation());
	}

	/// <summary>An open portal as Host's (Prefabs.Missions.cs, LocationWithPortal): aura, tunnel and sound; its jump leads to 102.</summary>
	static Portal OpenPortal(Vector3 position, bool allowPlayerJump = false)
	{
		GameObject p = Obj("Portal", null, false);
		p.transform.position = position;
		p.AddComponent<AudioSource>();
		var portal = p.AddComponent<Portal>();
		portal.auraObject = Obj("Aura", p);
		portal.tunnelPrefab = Obj("Tunnel");
		(portal.allowPlayerJump, portal.location, portal.isEnabled) = (allowPlayerJump, 102, true);
		p.SetActive(true);
		return portal;
	}

	/// <summary>A transporter of scale 30 facing +z, with its engine unless told otherwise.</summary>
	static GameObject Transporter(Vector3 position, bool withEngine = true)
	{
		Engine.AddResource("Ships/Engines/Engine_1", () => new GameObject("Engine_1"));
		GameObject ship = Obj("Transporter", null, false);
		ship.transform.position = position;
		ship.transform.localScale = Vector3.one * 30f;
		ship.AddComponent<Rigidbody>();
		if (withEngine)
		{
			var engine = ship.AddComponent<ShipEngine>();
			engine.speed = 15f;
			engine.engine = new[] { Rendered("EngineMount", ship).transform };
		}
		ship.SetActive(true);
		return ship;
	}

	[Fact]
	public void APortalPullsAShipInAndLetsItOutAgain()
	{
		Space();
		Ship();
		Portal portal = OpenPortal(new Vector3(0f, 0f, 500f));
		GameObject ship = Transporter(new Vector3(0f, 0f, 450f));
		var engine = ship.GetComponent<ShipEngine>();
		Engine.Frames(2);

		portal.ShipIn(ship); // within 70 of the portal: it is pulled in, shrinks and is gone
		Engine.Run(3f);
		Assert.False(ship.activeSelf);
		Assert.Equal(Vector3.one * 30f, ship.transform.localScale);

		portal.ShipOut(ship, false);
		Engine.Run(0.3f);
		Assert.False(ship.activeSelf); // hidden while the tunnel opens
		Engine.Run(2f);
		Assert.True(ship.activeSelf && engine.enabled);
		Assert.Equal(Vector3.one * 30f, ship.transform.localScale);
	}

	/// <summary>Each ship let out holds its slot through the tunnel's wait; a ship without an engine ends its jump in like any other.</summary>
	[Fact]
	public void TwoShipsLetOutTogetherBothComeOutWholeAndAShipWithoutAnEngineIsTakenIn()
	{
		Space();
		Ship();
		Portal portal = OpenPortal(new Vector3(0f, 0f, 500f));
		GameObject[] ships = { Transporter(new Vector3(0f, 0f, 450f)), Transporter(new Vector3(0f, 0f, 450f)) };
		GameObject engineless = Transporter(new Vector3(0f, 0f, 450f), false);
		Engine.Frames(2);

		portal.ShipOut(ships[0], false);
		portal.ShipOut(ships[1], false);
		Engine.Run(3f);
		Assert.All(ships, ship => Assert.True(ship.activeSelf && ship.GetComponent<ShipEngine>().enabled && ship.transform.localScale == Vector3.one * 30f));

		Engine.errors.Clear(); // the test ship's cockpit lacks the receivers of a few messages
		portal.ShipIn(engineless);
		Engine.Run(3f);
		Assert.False(engineless.activeSelf); // hidden at its jump's end, as ships taken in are
		Assert.Equal(Vector3.one * 30f, engineless.transform.localScale);
		Assert.Empty(Engine.errors);
	}

	/// <summary>Once the player is within 70 of an open portal, the ship speeds up to 500 until its hyperjump.</summary>
	[Fact]
	public void APortalTakingThePlayerInSpeedsTheShipUpUntilItsJump()
	{
		Space();
		var (player, _) = Ship();
		Player.SetSpeed(1f);
		Engine.Run(3f);
		Rigidbody body = player.GetComponent<Rigidbody>();
		float cruise = body.velocity.magnitude;
		OpenPortal(Player.Pos() + Player.Forward() * 40f, true);
		float fastest = 0f;
		for (int i = 0; i < 35; i++, Engine.Frame()) fastest = Mathf.Max(fastest, body.velocity.magnitude);
		Assert.True(cruise > 10f && fastest >= 500f, "cruise " + cruise + ", fastest " + fastest);
		Engine.Run(6f);
		Assert.Equal(102, Player.GetLocation());
	}

	/// <summary>However far from its star a nebula lies, its size stays within nebulaScale.</summary>
	[Fact]
	public void EveryNebulaIsSizedWithinTheManagersScaleRange()
	{
		Space();
		var manager = (LocationsManager)Object.FindObjectOfType(typeof(LocationsManager));
		manager.nebulaNum = 30; // read by Start, on the first frame
		Engine.Frames(2);
		Transform[] nebulas = System.Array.FindAll(manager.GetComponentsInChildren<Transform>(true), t => t.name == "Nebula(Clone)");
		Assert.Equal(30, nebulas.Length);
		Assert.All(nebulas, nebula => Assert.InRange(nebula.localScale.x, manager.nebulaScale.x, manager.nebulaScale.y));
	}

	// ---- the space battle

	static SpaceBattleCondition Condition(GameObject parent, string name, eSpaceBattleCondition type, eConditionSign sign, string param, params GameObject[] callAfter)
	{
		var condition = Obj(name, parent).AddComponent<SpaceBattleCondition>();
		(condition.type, condition.sign, condition.param, condition.consoleDisplay) = (type, sign, param, true);
		condition.callAfter = callAfter;
		condition.callNegative = new GameObject[0];
		return condition;
	}

	static GameObject Action(GameObject parent, string name, eSpaceBattleAction type, string param, params GameObject[] callAfter)
	{
		var action = Obj(name, parent, false).AddComponent<SpaceBattleAction>();
		(action.type, action.param, action.paramGO, action.callAfter) = (type, param, new GameObject[0], callAfter);
		return action.gameObject;
	}

	/// <summary>
	/// A battle logic as Host's (Prefabs.Battle.cs), with the objectives given: the briefing; once it
	/// is closed the clock runs and the objectives are watched.
	/// </summary>
	static GameObject Logic(eSpaceBattleType type, System.Func<GameObject, GameObject, GameObject[]> objectives)
	{
		GameObject logic = new GameObject(type.ToString());
		logic.AddComponent<SpaceBattleLogic>().type = type;
		GameObject conditions = Obj("Conditions", logic, false);
		Obj("Squadrons", logic);
		GameObject actions = Obj("Actions", logic);
		GameObject[] watched = objectives(conditions, actions);
		var called = new GameObject[watched.Length + 1];
		called[0] = Action(actions, "StartClock", eSpaceBattleAction.startTimeCounter, "");
		watched.CopyTo(called, 1);
		GameObject read = Condition(conditions, "BriefingRead", eSpaceBattleCondition.consoleVisible, eConditionSign.Equals, "0", called).gameObject;
		GameObject briefing = Action(actions, "Briefing", eSpaceBattleAction.showConsole, "tSB_Init", read);
		Condition(conditions, "Begin", eSpaceBattleCondition.scriptStart, eConditionSign.Equals, "", briefing);
		return logic;
	}

	/// <summary>The scene "SpaceBattle" as Host builds it: the ship, the map, the SpaceBattle object with its eight sectors; the seed picks the battle.</summary>
	static SpaceBattle Battle(int seed)
	{
		Engine.AddResource("SpaceBattle/protectStation", () => Logic(eSpaceBattleType.protectStation, (conditions, actions) => new[]
		{
			Condition(conditions, "Survive", eSpaceBattleCondition.timePlaying, eConditionSign.GreaterThan, "0.5", Action(actions, "Success", eSpaceBattleAction.callFunction, "MissionSuccess")).gameObject,
			Condition(conditions, "StationHull", eSpaceBattleCondition.protectedHP, eConditionSign.LessThan, "25", Action(actions, "Fail", eSpaceBattleAction.callFunction, "MissionFail")).gameObject,
		}));
		Engine.AddResource("SpaceBattle/collectCrates", () => Logic(eSpaceBattleType.collectCrates, (conditions, actions) => new[]
		{
			Condition(conditions, "Boxes", eSpaceBattleCondition.objectiveCount, eConditionSign.Equals, "0", Action(actions, "Success", eSpaceBattleAction.callFunction, "MissionSuccess")).gameObject,
		}));
		for (int i = 1; i <= 5; i++)
		{
			int type = i;
			Engine.AddResource("Ships/Transporter/Cargo_" + type, () =>
			{
				GameObject cargo = new GameObject("Cargo_" + type);
				cargo.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(6f, 6f, 12f)) };
				cargo.AddComponent<Cargo>().type = type;
				return cargo;
			});
		}
		Random.InitState(seed);
		Space();
		Ship();
		Obj("CargoManager").AddComponent<CargoManager>();
		GameObject go = Obj("SpaceBattle", null, false);
		var battle = go.AddComponent<SpaceBattle>();
		battle.location = new[] { 101 };
		Engine.AddResource("Station", () =>
		{
			GameObject station = Rendered("Station");
			station.AddComponent<Party>().party = eParty.friend;
			station.AddComponent<Hull>().maxHP = 1000;
			return station;
		});
		battle.stations = new[] { (GameObject)Resources.Load("Station") };
		battle.boxesPrefab = Obj("Box", null, false);
		battle.asteroids = new[] { Obj("Asteroid", null, false) };
		battle.sectorParent = Obj("Sectors").transform;
		for (int i = 0; i < 8; i++)
		{
			Transform sector = Obj("Sector" + i, battle.sectorParent.gameObject).transform;
			sector.position = Quaternion.Euler(0f, i * 45f, 0f) * new Vector3(0f, 0f, 1000f);
			sector.localScale = Vector3.one * 400f;
		}
		go.SetActive(true);
		Engine.Frames(3);
		return battle;
	}

	static SpaceBattleLogic Running() { return (SpaceBattleLogic)Object.FindObjectOfType(typeof(SpaceBattleLogic)); }

	/// <summary>The status the battle builds each second, and the message line that shows it.</summary>
	static string Status() { return Running().GetMessage(); }

	static string Shown() { return ((Message)Object.FindObjectOfType(typeof(Message))).GetComponent<TextMesh>().text; }

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AStationHeldForTheTimeWinsTheBattleAndAStationLostFailsIt(bool held)
	{
		SpaceBattle battle = Battle(1);
		Assert.Equal(eSpaceBattleType.protectStation, Running().type);
		Assert.True(ShipConsole.IsVisible());
		Engine.Run(5f); // the briefing left open: the clock waits, nothing is watched yet
		Assert.Equal("", Status());
		ShipConsole.CloseConsole();
		Engine.Run(3f);
		Assert.Matches("^" + Trl.Get("tSB_SurviveTime") + " 0m 2[6-9]s\n", Status()); // the time left, in whole seconds

		if (held) Engine.Run(28f);
		else battle.GetObjectiveObject().GetComponent<Hull>().Hit(new DamageInfo { damage = 800f });
		Engine.Run(3f);
		Assert.Equal(Trl.Get(held ? "tMissionAccomplished" : "tGameOver"), Shown());
		Engine.Run(3f);
		Assert.Equal("StartGame", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void CratesHideTheirBoxesUntilShotOpenAndCollectingEveryBoxWins()
	{
		SpaceBattle battle = Battle(4);
		Assert.Equal(eSpaceBattleType.collectCrates, Running().type);
		GameObject[] boxes = battle.GetObjectives();
		Assert.DoesNotContain(null, boxes); // every box of the battle is an objective, and no more
		Assert.All(boxes, box => Assert.False(box.activeInHierarchy));
		ShipConsole.CloseConsole();
		Engine.Run(2f);
		Assert.StartsWith(Trl.Get("tSB_Collect") + " ", Status());
		Assert.Contains(Trl.Get("tSB_Objectives") + " " + boxes.Length + "\n", Status());

		Hull crate = boxes[0].transform.parent.GetComponent<Hull>();
		crate.Hit(new DamageInfo { damage = 1000f, issuer = WeaponIssuer.player }); // shot open: its boxes come out
		Engine.Frames(2);
		Assert.False(crate);
		Assert.True(boxes[0].activeInHierarchy);
		foreach (GameObject box in boxes) Object.Destroy(box); // the magnetic hook takes each box in
		Engine.Run(5f);
		Assert.Equal(Trl.Get("tMissionAccomplished"), Shown());
	}

	/// <summary>The older battle mode (SpaceBattle_old): a wave's spawn stops once no ship type fits what is left of its budget.</summary>
	[Fact]
	public void AnOldBattlesWaveStopsSpawningWhenNoShipFitsItsBudget()
	{
		Space();
		Ship();
		Engine.AddResource("Fighter", () => { GameObject f = Obj("Fighter"); f.tag = "Enemy"; return f; });
		GameObject go = Obj("SpaceBattle", null, false);
		var battle = go.AddComponent<SpaceBattle_old>();
		battle.location = new[] { 101, 102 };
		battle.start = Obj("Start", go).transform;
		(battle.locInitial, battle.locBattle, battle.locOutpost) = (Obj("Initial", go), Obj("Battle", go), Obj("Outpost", go));
		(battle.minorShips, battle.minorFromWave, battle.minorPower) = (new[] { (GameObject)Resources.Load("Fighter") }, new[] { 1 }, new[] { 100 });
		(battle.capitalShips, battle.capitalFromWave, battle.capitalPower) = (new GameObject[0], new int[0], new int[0]);
		go.SetActive(true);
		Engine.errors.Clear(); // the test ship's cockpit lacks the receivers of a few messages

		go.SendMessage("SpawnEnemies"); // wave 1: a budget of 150, one fighter of 100 fits, a second does not
		Assert.Empty(Engine.errors);
		Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
	}
}
