// The flying scenes: "space" (a mission) and "SpaceBattle".
// "space" holds the player's ship with its cockpit (console, messages, radar, target cursor), the
// scene's managers and the map of locations; MissionLoader then instantiates the chosen mission
// ("Missions/Mission{N}", Prefabs.Missions.cs), which moves the player into its first location.
using UnityEngine;

static partial class Scenes
{
	static void Space()
	{
		MenuSounds();
		SpaceManagers();
		LocationsMap();
		GameObject player = PlayerShip();
		Cockpit(player.GetComponent<Player>());
		Make.Add<MissionLoader>("MissionLoader").mission = loaderMission;
		SpaceHelpers(player);
	}

	static void SpaceBattleScene()
	{
		MenuSounds();
		SpaceManagers();
		LocationsMap();
		GameObject player = PlayerShip();
		Cockpit(player.GetComponent<Player>());
		BattleObjects();
		SpaceHelpers(player);
	}

	/// <summary>The managers that the scripts reach through their statics.</summary>
	static void SpaceManagers()
	{
		GameObject voice = Make.Obj("Voice");
		voice.AddComponent<AudioSource>();
		voice.AddComponent<Voice>();
		Make.Add<PilotVoiceManager>("PilotVoiceManager");
		Make.Add<CargoManager>("CargoManager");
		var checkpoint = Make.Add<MissionCheckpoint>("MissionCheckpoint");
		checkpoint.infoText = Make.Label("Text", checkpoint.gameObject, "tMissionCP");
		checkpoint.infoText.gameObject.AddComponent<MUI_OpenClose>().hideWhenClosed = true;
		Make.Add<MissionAborter>("MissionAborter");
	}

	/// <summary>
	/// The map of the universe: one object tagged "Location" per location id ("Location_ID", at its
	/// place on the map), a star near each cluster, and the LocationsManager with its sky pieces.
	/// Hubs (ids 100, 200, 300) reach each other; the other ids of a cluster lie within 100 of each
	/// other and of their hub.
	/// </summary>
	static void LocationsMap()
	{
		GameObject universe = Make.Obj("Universe");
		universe.layer = 11;
		foreach (var cluster in Prefabs.clusters)
		{
			Location(universe, cluster.hub, cluster.center);
			for (int i = 1; i <= 8; i++) Location(universe, cluster.hub + i, cluster.center + Prefabs.aroundHub[i - 1]);
			GameObject star = Make.Obj("Star_" + cluster.hub, universe);
			star.tag = "Star";
			star.transform.position = cluster.center + new Vector3(0f, 150f, 0f);
			star.AddComponent<Star>();
		}

		var manager = Make.Add<LocationsManager>("LocationsManager");
		GameObject m = manager.gameObject;
		manager.starlightS = Make.Add<Light>("StarlightS", m).gameObject;
		manager.starlightN = Make.Add<Light>("StarlightN", m).gameObject;
		manager.cubeCamera = Make.Obj("CubeCamera", m).transform;
		manager.bkgStars = Make.Obj("BackgroundStars", m);
		manager.spaceBox = Make.Obj("SpaceBox", m);
		for (int id = 0; id < 2; id++)
		{
			var cubemap = manager.spaceBox.AddComponent<CubemapRenderer>();
			cubemap.id = id;
			cubemap.cubeCamera = manager.cubeCamera;
			cubemap.mat = new[] { new Material("SpaceBox" + id) };
		}
		manager.nebulaPrefab = Make.Obj("Nebula", m);
		manager.nebulaPrefab.AddComponent<MeshRenderer>();
	}

	static void Location(GameObject universe, int id, Vector3 position)
	{
		GameObject go = Make.Obj("Location_" + id, universe);
		go.tag = "Location";
		go.transform.position = position;
	}

	/// <summary>
	/// The player's ship: the root moves (rigidbody, flight, navigation) and does not turn; its pivot
	/// turns and carries the hull, the head with the cameras, the thrusters and the weapons.
	/// </summary>
	static GameObject PlayerShip()
	{
		GameObject root = Make.Obj("Player");
		root.layer = 8;
		var body = root.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.drag = 1f; // with FlyPlayer's force of maxSpeed per second, flight settles at about maxSpeed
		root.AddComponent<AudioSource>();
		root.AddComponent<Party>().party = eParty.friend;
		var player = root.AddComponent<Player>();
		var fly = root.AddComponent<FlyPlayer>();
		var control = root.AddComponent<ShipControl>();
		var navigation = root.AddComponent<Navigation>();
		root.AddComponent<Buttons>();

		GameObject pivot = Make.Obj("shipPivot", root);
		player.shipPivot = fly.ship = control.pShipPivot = navigation.shipPivot = pivot.transform;
		control.shipRb = body;
		ShipHull(pivot);
		control.pHead = Head(pivot).transform;
		player.virtualHead = Make.Obj("VirtualHead", pivot).transform;
		control.pCursor = Make.Obj("Cursor", pivot);
		control.cursor2D = Make.Obj("Cursor2D", pivot).transform;
		Thrusters(pivot, control, fly);
		Weapons(pivot, player, control, body);
		JumpAndDeath(root, pivot, navigation);
		return root;
	}

	static void ShipHull(GameObject pivot)
	{
		var hull = pivot.AddComponent<Hull_Player>();
		hull.soundObject = Make.Add<AudioSource>("HitSound", pivot);
		// What the AI ships search for: a Hull that no weapon harms (Hull_Player keeps the points); the
		// hull's box on the player's layer, which the player's own shots pass (Weapons).
		pivot.AddComponent<Hull>().weaponIssue = Weapon.none;
		pivot.layer = 8;
		pivot.AddComponent<MeshCollider>().sharedMesh = new Mesh { name = "PlayerShip", bounds = new Bounds(Vector3.zero, new Vector3(8f, 4f, 12f)) };
		pivot.AddComponent<FlashScreen>();
		var shield = pivot.AddComponent<ShieldEffect>();
		shield.shieldRenderer = Make.Add<MeshRenderer>("Shield", pivot);
		// The energy routing, its two arrows (shield, engine) and their looks (even, favoured, weaker).
		var energy = Make.Add<EnergySetup>("Energy", pivot);
		energy.flyPlayer = pivot.transform.parent.GetComponent<FlyPlayer>();
		energy.hullPlayer = hull;
		energy.arrow = new Renderer[] { Make.Add<MeshRenderer>("ArrowShield", energy.gameObject), Make.Add<MeshRenderer>("ArrowEngine", energy.gameObject) };
		energy.material = new[] { new Material("EnergyEven"), new Material("EnergyMore"), new Material("EnergyLess") };
	}

	/// <summary>
	/// The head: turned by the headset (the mouse stands in for it, writing the yaw after
	/// HorizontalAngle with its snap turns added), it carries the two eye cameras; the gaze menu
	/// lies below it (VRScene.cs).
	/// </summary>
	static GameObject Head(GameObject pivot)
	{
		GameObject head = Make.Obj("Head", pivot);
		head.AddComponent<HorizontalAngle>().headRotation = head.transform;
		head.AddComponent<MouseFakeGyro>();
		head.AddComponent<GyroDriftCompensator>().pHead = head.transform;
		var cameras = head.AddComponent<VRCamera>();
		cameras.pCameraL = Make.Add<Camera>("CameraL", head);
		cameras.pCameraR = Make.Add<Camera>("CameraR", head);
		cameras.pCameraR.tag = "MainCamera";
		// The debug mirror of the screen posts its frames to the address of GAME_MIRROR, and only then is it there.
		string mirror = System.Environment.GetEnvironmentVariable("GAME_MIRROR");
		if (mirror != null) cameras.pCameraR.gameObject.AddComponent<ScreenMirror>().screenShotURL = mirror;
		GazeMenu(pivot, cameras);
		return head;
	}

	static void Thrusters(GameObject pivot, ShipControl control, FlyPlayer fly)
	{
		control.trusterR = Make.Add<MeshRenderer>("TrusterR", pivot).transform;
		control.trusterL = Make.Add<MeshRenderer>("TrusterL", pivot).transform;
		control.trusterRU = Make.Add<MeshRenderer>("TrusterRU", pivot).transform;
		control.trusterLU = Make.Add<MeshRenderer>("TrusterLU", pivot).transform;
		control.engineB = Make.Obj("EngineB", pivot).transform;
		fly.truster = new[] { Make.Add<MeshRenderer>("Flame", control.engineB.gameObject).transform };
		fly.soundObject = Make.Add<AudioSource>("CollisionSound", pivot);
	}

	/// <summary>
	/// Player.weapon and cannonComponent in the order of the Weapon enum: the plasma cannon (the front
	/// guns, which ShipControl steers), the rocket launcher, and the laser cannon: the rear gun (Cannon
	/// gives a "LaserCannon" the rear cannon's upgrades) with its second gun in slot 3, on with the
	/// double rear cannon upgrade (Player.Start). The rear guns are turrets facing behind that
	/// GunFollowRotation turns after the pilot's look behind; they fire on the look-behind button,
	/// which Buttons gives the primary fire while the pilot looks behind.
	/// </summary>
	static void Weapons(GameObject pivot, Player player, ShipControl control, Rigidbody body)
	{
		GameObject guns = Make.Obj("Guns", pivot);
		guns.transform.localPosition = new Vector3(0f, -1f, 3f);
		Cannon plasma = PlayerCannon("PlasmaCannon", guns, "Missiles/Plasma", (int)global::Button.PRIMARY, body);
		Cannon rockets = PlayerCannon("RocketLauncher", guns, "Missiles/Rocket", (int)global::Button.SECONDARY, body);
		rockets.rocket = true;
		rockets.ammo = 8;
		rockets.rocketCursor = Make.Obj("RocketCursor", rockets.gameObject);
		rockets.rocketText = Make.Text("Rockets1", rockets.gameObject);
		rockets.rocket2Text = Make.Text("Rockets2", rockets.gameObject);
		GameObject targeting = Make.Obj("Targeting", rockets.gameObject);
		rockets.targetingPrt = targeting.AddComponent<ParticleSystem>();
		targeting.AddComponent<AudioSource>();
		Cannon RearGun(float x)
		{
			// Its pieces first, then its place (Make.Obj keeps a new child where it is in the world).
			Cannon gun = PlayerCannon("LaserCannon", pivot, "Missiles/Laser", (int)global::Button.LOOK_BEHIND, body);
			var follow = gun.gameObject.AddComponent<GunFollowRotation>();
			follow.pHead = control.pHead;
			follow.pTurret = gun.transform;
			follow.pBarrel = Make.Obj("Elevation", gun.gameObject).transform;
			foreach (Transform barrel in gun.barrel) barrel.parent = follow.pBarrel;
			follow.crosshairObject = Make.Obj("Crosshair", gun.gameObject);
			follow.shipRb = body;
			gun.transform.localPosition = new Vector3(x, 1.5f, -5f);
			gun.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
			return gun;
		}
		Cannon laser = RearGun(-1.5f);
		Cannon laser2 = RearGun(1.5f);
		laser2.gameObject.SetActive(false);
		player.cannonComponent = new[] { plasma, rockets, laser, laser2 };
		player.weapon = new[] { plasma.gameObject, rockets.gameObject, laser.gameObject, laser2.gameObject };
		control.guns = new[] { plasma.transform };

		// The project's collision matrix: the player's shots (Missile.SetParty puts a friend's on layer 10) pass its ship.
		Physics.IgnoreLayerCollision(8, 10);
		// The magnetic hook under the ship draws in the crates that it touches.
		GameObject hook = Make.Add<MagneticHook>("MagneticHook", pivot).gameObject;
		hook.layer = 8;
		hook.transform.localPosition = new Vector3(0f, -12f, 0f);
		var reach = hook.AddComponent<MeshCollider>();
		reach.sharedMesh = new Mesh { name = "HookReach", bounds = new Bounds(Vector3.zero, Vector3.one * 16f) };
		reach.isTrigger = true;
	}

	static Cannon PlayerCannon(string name, GameObject guns, string missile, int fireButton, Rigidbody body)
	{
		var cannon = Make.Add<Cannon>(name, guns);
		cannon.isPlayer = true;
		cannon.missile = Prefabs.Get(missile);
		cannon.fireButton = fireButton;
		cannon.myShip = body;
		cannon.barrel = new[] { Make.Obj("Barrel1", cannon.gameObject).transform, Make.Obj("Barrel2", cannon.gameObject).transform };
		cannon.barrel[0].localPosition = new Vector3(-1f, 0f, 0f);
		cannon.barrel[1].localPosition = new Vector3(1f, 0f, 0f);
		return cannon;
	}

	/// <summary>The hyperjump's pieces (gates, warp tunnel, the jump's flash) and the ship's death.</summary>
	static void JumpAndDeath(GameObject root, GameObject pivot, Navigation navigation)
	{
		navigation.gatePrefab = Prefabs.Get("Navigation/Gate");
		navigation.longRangeGatePrefab = Prefabs.Get("Navigation/LongRangeGate");
		navigation.warpTunnelPrefab = Prefabs.Get("Navigation/WarpTunnel");
		navigation.flyPrt = Make.Add<ParticleSystem>("FlyParticles", root);
		navigation.text = Make.Text("JumpTarget", pivot);
		navigation.hiperspace = Make.Obj("Hiperspace", pivot);
		navigation.progress = Make.Add<MeshRenderer>("JumpProgress", pivot).gameObject;
		navigation.speedWarning = Make.Label("SpeedWarning", pivot, "tSpeedWarning").gameObject;

		root.AddComponent<FlashSpace>()._renderer = Make.Add<MeshRenderer>("Flash", pivot);
		var death = root.AddComponent<PlayerDestroyed>();
		// The pilot is the head with the eye cameras: the death moves it off the ship it switches off.
		death.pilot = root.GetComponent<ShipControl>().pHead;
		death.shipPivot = pivot;
		death.shatteredGlass = Make.Add<MeshRenderer>("ShatteredGlass", pivot).gameObject;
		death.hide = new GameObject[0];
		death.expl = Prefabs.Get("Effects/Expl_Player");
	}

	/// <summary>The cockpit's instruments and screens, on the ship's pivot.</summary>
	static void Cockpit(Player player)
	{
		GameObject cockpit = Make.Obj("Cockpit", player.shipPivot.gameObject);
		cockpit.transform.localPosition = new Vector3(0f, 0f, 2f);
		Instruments(cockpit, player);
		ConsoleScreen(cockpit);
		MessageLine(cockpit);
		TargetCursor(cockpit, player.GetComponent<ShipControl>().pHead);
		RadarScreen(cockpit, player.GetComponent<ShipControl>().pHead);
		TouchInput(cockpit);
		CrewMenus(cockpit);
	}

	static void Instruments(GameObject cockpit, Player player)
	{
		var fly = player.GetComponent<FlyPlayer>();
		fly.textSpeed = Make.Text("Speed", cockpit);
		fly.textThrottle = Make.Text("Throttle", cockpit);
		fly.throttleSlider = Make.Add<ThrottleSlider>("ThrottleSlider", cockpit);
		fly.throttleSlider.square = Make.Obj("Square", fly.throttleSlider.gameObject).transform;
		// A HUD icon on the cockpit's plane: at the right edge of the screen, mirrored to the left for
		// the left hand.
		fly.throttleSlider.transform.localPosition = Vector3.zero;
		var icon = fly.throttleSlider.gameObject.AddComponent<HUDIconPosition>();
		icon.alignCenterY = true;
		icon.margin = new Vector2(-10f, 0f);
		// A menu object that a finger drags (MUI_Input_Multi): its track's box, on the UI layer.
		fly.throttleSlider.gameObject.AddComponent<Collider>();
		fly.throttleSlider.gameObject.layer = 5;
		fly.throttleSlider.transform.localScale = new Vector3(0.2f, 1f, 0.01f);
		var hull = player.shipPivot.GetComponent<Hull_Player>();
		hull.shieldText = Make.Text("Shield", cockpit);
		hull.hullText = Make.Text("Hull", cockpit);
	}

	/// <summary>The ship's console: paged texts with a speaker, and the buttons that a gaze click presses.</summary>
	static void ConsoleScreen(GameObject cockpit)
	{
		var console = Make.Add<ShipConsole>("ShipConsole", cockpit);
		GameObject c = console.gameObject;
		c.AddComponent<AudioSource>();
		console.picture = new Material("Head");
		console.maxLines = 5; // the panel's height: five lines a page
		console.bkg = Make.Add<MUI_Background>("Background", c).gameObject;
		console.text = Make.Text("Text", c);
		console.text.gameObject.AddComponent<MUI_LineBreak>();
		console.textName = Make.Text("Name", c);
		console.buttonsPivot = Make.Obj("Buttons", c).transform;
		GameObject buttons = console.buttonsPivot.gameObject;
		console.buttonClose = ConsoleButton("Close", buttons, c, "CloseConsoleNow", "tClose");
		console.buttonNext = new[] { ConsoleButton("Next1", buttons, c, "Next", "tNext"), ConsoleButton("Next2", buttons, c, "Next", "tNext") };
		console.buttonYes = ConsoleButton("Yes", buttons, c, "CloseYes", "tYes");
		console.buttonNo = ConsoleButton("No", buttons, c, "CloseNo", "tNo");
	}

	static GameObject ConsoleButton(string name, GameObject parent, GameObject console, string command, string key)
	{
		GameObject button = Button(name, parent, key);
		var ui = button.AddComponent<UI_Button>();
		ui.commandObject = console;
		ui.command = command;
		ui.radioButtons = new GameObject[0];
		return button;
	}

	static void MessageLine(GameObject cockpit)
	{
		GameObject go = Make.Text("Message", cockpit).gameObject;
		go.AddComponent<MUI_OpenClose>();
		go.AddComponent<Message>().background = Make.Add<MUI_Background>("Background", go).gameObject;
	}

	static void TargetCursor(GameObject cockpit, Transform head)
	{
		var cursor = Make.Add<InfoCursor>("InfoCursor", cockpit);
		cursor.pHead = head;
		cursor.pPivot = Make.Obj("Pivot", cursor.gameObject).transform;
		GameObject p = cursor.pPivot.gameObject;
		cursor.text = Make.Text("Name", p);
		cursor.text.gameObject.AddComponent<MUI_TextFrame>().frame = Make.Add<MUI_Background>("Frame", cursor.text.gameObject).gameObject;
		cursor.text2 = Make.Text("Distance", p);
		cursor.progress = Make.Add<MeshRenderer>("HP", p);
		cursor.infinityHP = Make.Obj("Immune", p);
	}

	static void RadarScreen(GameObject cockpit, Transform head)
	{
		GameObject go = Make.Obj("Radar", cockpit);
		go.AddComponent<MeshFilter>().mesh = new Mesh { name = "radar" };
		go.AddComponent<MeshRenderer>();
		var radar = go.AddComponent<Radar>();
		radar.eye = head;
		radar.colorTable = new[] { Color.white, Color.green, Color.red, Color.yellow };
	}

	/// <summary>The flat screen's touch stick and tilt input, and the menu input of the fingers.</summary>
	static void TouchInput(GameObject cockpit)
	{
		cockpit.AddComponent<MUI_Input_Multi>();
		var stick = Make.Add<VirtualJoystick>("VirtualJoystick", cockpit);
		stick.transform.localPosition = Vector3.zero; // on the cockpit's plane, ahead of the eyes, where it measures the view
		stick.borders = Make.Obj("Borders", stick.gameObject);
		stick.stick = Make.Obj("Stick", stick.gameObject);
		cockpit.AddComponent<InputAccelerometer>();
	}
}
