using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Combat (job 13), AI ships and spawning (job 14) and docking at a base (job 22), on the objects
/// that Host builds for them (Host/SpaceScenes.cs: the player's ship; Host/Prefabs.Space.cs: ships,
/// missiles, cargo; Base in Host/Prefabs.Missions.cs), in VR mode as the game starts a mission.
/// </summary>
public class CombatTests : EngineTest
{
	public CombatTests()
	{
		// The managers keep their lists and pools in statics: each test starts them afresh.
		foreach (var (type, field) in new[] { (typeof(ShipsManager), "ship"), (typeof(MissileManager), "instance"), (typeof(FX_Manager), "instance") })
			type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Player.VR = true;
		Player.useJoystick = false;
		Player.immune = false;
		PlayerUpgrade.Clear();
		Asset("Ships/Engines/Engine_1", () => new GameObject("Engine_1"));
	}

	static Mesh Box(float x, float y, float z) { return new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(x, y, z)) }; }

	static GameObject Asset(string path, System.Func<GameObject> build) { Engine.AddResource(path, build); return Resources.Load(path) as GameObject; }

	static GameObject Effect(string name)
	{
		return Asset("Effects/" + name, () =>
		{
			var go = new GameObject(name);
			go.AddComponent<AudioSource>();
			var fx = go.AddComponent<FX_Effect>();
			fx.type = name == "Expl_Rocket" ? eFXType.explRocket : eFXType.explFighter;
			fx.particle = new ParticleSystem[0];
			return go;
		});
	}

	static GameObject Missile(string name, eMissileType type, float speed, float damage)
	{
		return Asset("Missiles/" + name, () =>
		{
			var go = new GameObject(name);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<Collider>().isTrigger = true;
			go.AddComponent<Rigidbody>().isKinematic = true;
			var missile = go.AddComponent<Missile>();
			missile.type = type;
			missile.speed = speed;
			missile.damage = damage;
			missile.expl = Effect("Expl_Rocket");
			return go;
		});
	}

	/// <summary>The player's ship as Host builds it: its hulls and hit box on the player's layer, the eye camera, the rocket launcher and the magnetic hook.</summary>
	static (Player, Hull_Player, Cannon) PlayerShip(int rockets)
	{
		GameObject root = Obj("Player", null, false);
		root.layer = 8;
		var body = root.AddComponent<Rigidbody>();
		body.useGravity = false;
		root.AddComponent<Party>().party = eParty.friend;
		var player = root.AddComponent<Player>();
		GameObject pivot = Obj("Ship", root);
		player.shipPivot = pivot.transform;
		var fly = root.AddComponent<FlyPlayer>();
		fly.enabled = false; // the flight is the flying job's; here the test moves the ship
		fly.ship = pivot.transform;
		fly.truster = new[] { Obj("Flame", root).transform };
		fly.throttleSlider = Obj("Throttle", root).AddComponent<ThrottleSlider>();
		fly.throttleSlider.square = Obj("Square").transform;
		var navigation = root.AddComponent<Navigation>();
		navigation.enabled = false; // the jumps are navigation's job; a hit only asks whether one is pending
		navigation.flyPrt = root.AddComponent<ParticleSystem>();
		navigation.text = Text("JumpTarget", root);
		navigation.progress = Obj("Progress", root);
		navigation.progress.AddComponent<MeshRenderer>();
		navigation.speedWarning = Obj("SpeedWarning", root);
		navigation.hiperspace = Obj("Hiperspace", root);

		var hull = pivot.AddComponent<Hull_Player>();
		hull.soundObject = Obj("HitSound", pivot).AddComponent<AudioSource>();
		hull.shieldText = Text("Shield", pivot);
		hull.hullText = Text("Hull", pivot);
		pivot.AddComponent<Hull>().weaponIssue = Weapon.none;
		pivot.layer = 8;
		pivot.AddComponent<MeshCollider>().sharedMesh = Box(8f, 4f, 12f);
		Obj("Head", pivot).AddComponent<Camera>().tag = "MainCamera";

		var launcher = Obj("RocketLauncher", pivot).AddComponent<Cannon>();
		launcher.isPlayer = launcher.rocket = true;
		launcher.ammo = rockets;
		launcher.myShip = body;
		launcher.missile = Missile("Rocket", eMissileType.pRocket, 150f, 100f);
		launcher.barrel = new[] { Obj("Barrel", launcher.gameObject).transform };
		launcher.rocketCursor = Obj("Cursor", launcher.gameObject);
		launcher.rocketText = Text("Rockets1", launcher.gameObject);
		launcher.rocket2Text = Text("Rockets2", launcher.gameObject);
		GameObject targeting = Obj("Targeting", launcher.gameObject);
		launcher.targetingPrt = targeting.AddComponent<ParticleSystem>();
		targeting.AddComponent<AudioSource>();
		player.cannonComponent = new[] { launcher };
		player.weapon = new[] { launcher.gameObject, launcher.gameObject };

		var death = root.AddComponent<PlayerDestroyed>();
		death.pilot = Obj("Pilot", pivot).transform;
		death.shipPivot = pivot;
		death.shatteredGlass = Obj("Glass", pivot);
		death.shatteredGlass.AddComponent<MeshRenderer>();
		death.hide = new GameObject[0];
		death.expl = Asset("Effects/Expl_Player", () => new GameObject("Expl_Player"));
		GameObject hook = Obj("MagneticHook", pivot);
		hook.AddComponent<MagneticHook>();
		hook.layer = 8;
		hook.transform.localPosition = new Vector3(0f, -12f, 0f);
		var reach = hook.AddComponent<MeshCollider>();
		reach.sharedMesh = Box(16f, 16f, 16f);
		reach.isTrigger = true;
		Physics.IgnoreLayerCollision(8, 10);
		root.SetActive(true);
		return (player, hull, launcher);
	}

	/// <summary>An AI ship as Host's Ships/Fighter (Host/Prefabs.Space.cs), left inactive for the caller's settings.</summary>
	static ShipAI AIShip(string name, Vector3 at, eParty party)
	{
		GameObject go = Obj(name, null, false);
		go.transform.position = at;
		go.AddComponent<Rigidbody>().useGravity = false;
		go.AddComponent<MeshCollider>().sharedMesh = Box(10f, 10f, 10f);
		go.AddComponent<Party>().party = party;
		var hull = go.AddComponent<Hull>();
		hull.type = hullType.Fighter;
		hull.maxHP = 50;
		hull.expl = Effect("Expl_Fighter");
		var engine = go.AddComponent<ShipEngine>();
		engine.speed = 40f;
		engine.frontCollidePoint = Obj("Front", go).transform;
		engine.frontCollidePoint.localPosition = new Vector3(0f, 0f, 5f);
		engine.engine = new[] { Obj("Mount", go).transform };
		engine.engineSFX = Obj("Sound", go).AddComponent<AudioSource>();
		var ai = go.AddComponent<ShipAI>();
		ai.cannon = Obj("Cannon", go).AddComponent<Cannon>();
		ai.cannon.missile = Missile("Green", eMissileType.green, 200f, 10f);
		ai.cannon.barrel = new[] { Obj("Barrel", ai.cannon.gameObject).transform };
		ai.cannon.barrel[0].localPosition = new Vector3(0f, 0f, 10f);
		go.AddComponent<ShipJumpOut>().jumpOutFXprefab = Asset("Effects/JumpOut", () => new GameObject("JumpOut"));
		return ai;
	}

	/// <summary>The cockpit's radar, as Host's RadarScreen builds it.</summary>
	static Radar RadarScreen(Transform eye)
	{
		GameObject go = Obj("Radar", null, false);
		go.AddComponent<MeshFilter>().mesh = new Mesh();
		go.AddComponent<MeshRenderer>();
		var radar = go.AddComponent<Radar>();
		radar.eye = eye;
		radar.colorTable = new[] { Color.white, Color.green, Color.red, Color.yellow };
		go.SetActive(true);
		return radar;
	}

	static void RunUntil(System.Func<bool> done, float maxSeconds)
	{
		for (float t = 0f; t < maxSeconds && !done(); t += 0.1f) Engine.Run(0.1f);
	}

	[Fact]
	public void ThePlayersRocketsLockOnAShipAndDestroyItWithItsDropWreckAndRadarContact()
	{
		PlayerUpgrade.UpgradeShip((int)PlayerUpgrade.upgradeFlags.rocketsDistance); // rockets fly half again as far
		var (player, _, launcher) = PlayerShip(2);
		Transform head = player.shipPivot.Find("Head");
		GameObject r = RadarScreen(head).gameObject;
		GameObject c = Obj("InfoCursor", null, false);
		var cursor = c.AddComponent<InfoCursor>();
		cursor.pHead = head;
		cursor.pPivot = Obj("Pivot", c).transform;
		cursor.text = Text("Name", cursor.pPivot.gameObject);
		cursor.text2 = Text("Distance", cursor.pPivot.gameObject);
		cursor.progress = cursor.pPivot.gameObject.AddComponent<MeshRenderer>();
		cursor.infinityHP = Obj("Immune", c);
		c.SetActive(true);

		// A ship of 150 points 120 ahead, with a crate to drop and a wreck of one part.
		GameObject ship = Obj("Fighter", null, false);
		ship.transform.position = new Vector3(0f, 0f, 120f);
		ship.AddComponent<MeshCollider>().sharedMesh = Box(10f, 10f, 10f);
		ship.AddComponent<Party>().party = eParty.enemy;
		var hull = ship.AddComponent<Hull>();
		hull.type = hullType.Fighter;
		hull.maxHP = 150;
		hull.addToRadar = true;
		hull.expl = Effect("Expl_Fighter");
		ship.AddComponent<DropPrefab>().prefab = Asset("Drops/Rockets", () =>
		{
			var crate = new GameObject("Crate");
			Obj("Marker", crate).AddComponent<MeshRenderer>();
			crate.AddComponent<Collider>().isTrigger = true;
			crate.AddComponent<Collectible>().type = CollectibleType.Rockets;
			return crate;
		});
		hull.destructionParent = Obj("Wreck", ship, false);
		hull.destructionParent.AddComponent<DestructionManager>().instantExplosion = true;
		GameObject part = Obj("Part", hull.destructionParent);
		part.AddComponent<Rigidbody>();
		part.AddComponent<MeshFilter>().mesh = Box(2f, 2f, 2f);
		part.AddComponent<DestructionPart>();
		ship.SetActive(true);

		// The first rocket locks, flies and takes 100 of the 150 points; the cursor names the ship and its distance.
		Engine.Frames(1);
		RunUntil(() => hull.GetHPPercent() < 1f, 5f);
		Assert.Equal(50f / 150f, hull.GetHPPercent());
		Assert.Equal("1", launcher.rocket2Text.text);
		Assert.Equal(hull.GetName(), cursor.text.text);
		Assert.Equal("120", cursor.text2.text);
		Assert.Equal(4, r.GetComponent<MeshFilter>().mesh.vertices.Length); // one contact on the radar

		// The second rocket, the same pooled missile, destroys it: the crate drops 40 below, the wreck flies apart.
		RunUntil(() => !hull, 5f);
		Assert.False(hull);
		Assert.Equal("0", launcher.rocket2Text.text);
		Missile[] pool = GameObject.Find("Missile Manager").GetComponent<MissileManager>().data.Where(m => m).ToArray();
		Assert.Single(pool);
		Assert.Equal(800f * 1.5f, pool[0].distance); // the range upgrade applies once, not again on each reuse
		GameObject crate = GameObject.Find("Crate(Clone)");
		Assert.Equal(new Vector3(0f, -40f, 120f), crate.transform.position);
		Assert.Null(part.transform.parent.parent);
		Assert.False(part.GetComponent<Rigidbody>().isKinematic);
		Assert.True(GameObject.Find("Expl_Fighter(Clone)").activeSelf);

		// With no rockets left the launcher holds fire on the next ship.
		GameObject corvette = Obj("Corvette");
		corvette.transform.position = new Vector3(0f, 0f, 100f);
		corvette.AddComponent<Party>().party = eParty.enemy;
		Hull next = corvette.AddComponent<Hull>();
		Engine.Run(3f);
		Assert.False(launcher.targetingPrt.gameObject.activeSelf);
		Assert.Equal(1f, next.GetHPPercent());

		// Over the crate, the magnetic hook under the ship draws it in (0.8 s, then 1 s to the drop
		// point): six rockets. A second crate caught on the way does not hurry the first.
		Player.SetPos(new Vector3(0f, -28f, 120f));
		Engine.Run(1.2f);
		Object.Instantiate(Resources.Load("Drops/Rockets"), new Vector3(0f, -40f, 120f), Quaternion.identity);
		Engine.Run(0.4f);
		Assert.True(crate);
		Engine.Run(0.4f);
		Assert.False(crate);
		Assert.Equal("6", launcher.rocket2Text.text);
		Engine.Run(1.5f);
		Assert.Equal("8", launcher.rocket2Text.text); // the second's six, up to the most it holds
		Assert.False(r.GetComponent<MeshRenderer>().enabled); // the ship and then the crates left the radar
	}

	[Fact]
	public void TheRearGunFiresBehindOnlyWhileThePilotLooksBehindAndPressesFire()
	{
		Player.VR = false; // on a flat screen (as with a gamepad in VR) the guns wait for their buttons
		var (player, _, _) = PlayerShip(0);
		player.gameObject.AddComponent<Buttons>();
		// The rear gun as Host builds it: a turret behind the cockpit facing back, turned after the head.
		GameObject g = Obj("LaserCannon", player.shipPivot.gameObject, false);
		var gun = g.AddComponent<Cannon>();
		gun.isPlayer = true;
		gun.fireButton = (int)Button.LOOK_BEHIND;
		gun.missile = Missile("Laser", eMissileType.pRed, 400f, 30f);
		var follow = g.AddComponent<GunFollowRotation>();
		follow.pHead = player.shipPivot.Find("Head");
		follow.pTurret = g.transform;
		follow.pBarrel = Obj("Elevation", g).transform;
		gun.barrel = new[] { Obj("Barrel", follow.pBarrel.gameObject).transform };
		follow.crosshairObject = Obj("Crosshair", g);
		g.transform.localPosition = new Vector3(0f, 1.5f, -5f);
		g.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
		g.SetActive(true);
		GameObject ship = Obj("Fighter");
		ship.transform.position = new Vector3(0f, 5f, -80f);
		ship.AddComponent<MeshCollider>().sharedMesh = Box(20f, 20f, 20f);
		ship.AddComponent<Party>().party = eParty.enemy;
		var hull = ship.AddComponent<Hull>();
		hull.expl = Effect("Expl_Fighter");

		// Looking ahead, the fire button is the front guns': the rear gun keeps still.
		for (int i = 0; i < 100; i++) { Buttons.ActiveKey((int)Button.PRIMARY); Engine.Frames(1); }
		Assert.Equal(1f, hull.GetHPPercent());
		// Looking behind, the same button fires the rear gun at the ship behind.
		Player.lookBehind = true;
		follow.pHead.localEulerAngles = new Vector3(0f, 180f, 0f);
		for (int i = 0; i < 100; i++) { Buttons.ActiveKey((int)Button.PRIMARY); Engine.Frames(1); }
		Assert.Equal(0.1f, hull.GetHPPercent()); // three shots of 30 in two seconds
		Assert.True(follow.crosshairObject.activeSelf);
	}

	[Fact]
	public void ThePlayersShieldTakesHitsFirstRegeneratesChargesAndTheDeathReloads()
	{
		var (_, hull, launcher) = PlayerShip(3);
		Engine.Frames(1);
		Assert.Equal("100%", hull.shieldText.text);
		// An enemy shot strikes the hit box: the shield of 200 takes it.
		GameObject shot = Object.Instantiate(Missile("Green", eMissileType.green, 200f, 30f));
		Missile green = shot.GetComponent<Missile>();
		green.SetParty(eParty.enemy);
		green.Setup(new Vector3(0f, 0f, 30f), Quaternion.Euler(0f, 180f, 0f), Vector3.zero, null);
		RunUntil(() => hull.GetShield() < 200, 1f);
		Assert.Equal(170, hull.GetShield());
		Assert.Equal("85%", hull.shieldText.text);
		// More than the shield holds goes on to the hull; an immune player is made whole instead.
		hull.Hit(new DamageInfo { damage = 200f });
		Assert.Equal(("0%", "70%"), (hull.shieldText.text, hull.hullText.text));
		Player.immune = true;
		hull.Hit(new DamageInfo { damage = 500f });
		Assert.Equal(("100%", "100%"), (hull.shieldText.text, hull.hullText.text));
		Player.immune = false;

		// The shield comes back a point a second, and a charger within reach adds its own.
		hull.Hit(new DamageInfo { damage = 190f });
		Engine.Run(3f);
		Assert.InRange(hull.GetShield(), 12, 14);
		GameObject ch = Obj("ShieldCharger", null, false);
		ch.transform.localScale = Vector3.one * 40f;
		ch.AddComponent<ShieldCharger>().beam = Obj("Beam", ch, false);
		ch.GetComponent<ShieldCharger>().beam.AddComponent<Beam>();
		ch.SetActive(true);
		Engine.Run(3f);
		Assert.True(ch.GetComponent<ShieldCharger>().beam.activeSelf);
		// Its beam reaches from the charger to just below the player.
		Vector3 below = Player.Pivot().transform.position - Player.Up() * 2f;
		Assert.True(Vector3.Distance(below, ch.GetComponentInChildren<Beam>().end) < 0.01f);
		Assert.InRange(hull.GetShield(), 35, 50);

		// The last hit runs the death: the ship gone, its rockets spent, and the mission's scene left.
		hull.Hit(new DamageInfo { damage = 500f });
		Engine.Run(2.5f);
		Assert.False(Player.IsAlive());
		Engine.Run(1.5f);
		Assert.Equal("0", launcher.rocket2Text.text);
		Assert.Equal(LoadingLevel.levelBackFromMission, SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ASquadronSendsItsNextWaveWhenTheLastShipOfTheWaveFalls()
	{
		GameObject fighter = Asset("Ships/Fighter", () => new GameObject("Fighter"));
		GameObject go = Obj("Squadron", null, false);
		var squadron = go.AddComponent<Squadron>();
		squadron.prefab = new[] { fighter, fighter };
		squadron.waves = 2;
		squadron.spreadX = 30f;
		squadron.hold = true;
		squadron.voice = eVoiceSquadron.none;
		GameObject empty = Obj("Empty", null, false);
		empty.AddComponent<Squadron>().prefab = new GameObject[0];
		go.SetActive(true);
		empty.SetActive(true);
		Engine.Frames(1);
		Assert.Null(empty.GetComponent<Squadron>()); // nothing to send: it removes itself

		Engine.Run(2f);
		Assert.Equal((2, 4, false), (squadron.CountCurrentShips(), squadron.CountAllShips(), squadron.IsDeployed()));
		squadron.hold = false;
		RunUntil(squadron.IsDeployed, 6f);
		FieldInfo ships = typeof(Squadron).GetField("ship", BindingFlags.Instance | BindingFlags.NonPublic);
		GameObject[] wave = ((GameObject[])ships.GetValue(squadron)).ToArray();
		Assert.All(wave, s => Assert.StartsWith("Fighter(Clone)", s.name));
		Assert.Equal(new Vector3(30f, 0f, 0f), wave[1].transform.position - wave[0].transform.position);
		Assert.Equal(2, Enumerable.Range(0, 50).Select(_ => squadron.GetRandomShip()).Distinct().Count());

		// One left: it is the only pick; none left: the next wave's size is reported, then it comes.
		Object.Destroy(wave[0]);
		Engine.Frames(1);
		Assert.All(Enumerable.Range(0, 20), _ => Assert.Same(wave[1], squadron.GetRandomShip()));
		Object.Destroy(wave[1]);
		Engine.Frames(1);
		Assert.Equal((2, 2), (squadron.CountCurrentShips(), squadron.CountAllShips()));
		Engine.Run(6f);
		GameObject[] next = ((GameObject[])ships.GetValue(squadron)).ToArray();
		Assert.All(next, s => Assert.True(s && !wave.Contains(s)));
		Assert.Equal(0f, squadron.waves);
		foreach (GameObject s in next) Object.Destroy(s);
		Engine.Run(3f);
		Assert.Equal((0, 0), (squadron.CountCurrentShips(), squadron.CountAllShips()));
	}

	[Fact]
	public void ATransporterCarriesCargoFromOneHolderToAnother()
	{
		PlayerShip(0);
		Player.SetPos(new Vector3(2000f, 0f, 0f));
		for (int i = 1; i <= 5; i++)
		{
			int type = i;
			Asset("Ships/Transporter/Cargo_" + type, () =>
			{
				var go = new GameObject("Cargo_" + type);
				go.AddComponent<MeshFilter>().sharedMesh = Box(6f, 6f, 10f + type);
				go.AddComponent<Cargo>().type = type;
				return go;
			});
		}
		Obj("CargoManager").AddComponent<CargoManager>();
		var from = Obj("MagazineA").AddComponent<CargoHolder>();
		var to = Obj("MagazineB").AddComponent<CargoHolder>();
		to.transform.position = new Vector3(0f, 0f, -300f);
		// A type that does not exist, no count, more than the magazine holds: nothing is added.
		Assert.Equal((false, false, false), (from.AddCargo(0, 1), from.AddCargo(1, 0), from.AddCargo(1, 11)));
		Assert.True(from.AddCargo(1, 1));

		ShipAI transporter = AIShip("Transporter", new Vector3(0f, 0f, 300f), eParty.friend);
		transporter.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		transporter.findTargets = transporter.findCollision = false;
		transporter.gameObject.AddComponent<CargoHolder>();
		transporter.gameObject.SetActive(true);
		Engine.Frames(2);
		transporter.CargoJob(from, to);
		RunUntil(() => to.Count() == 1, 90f);
		Assert.Equal((0, 1, 0), (from.Count(), to.Count(), transporter.GetComponent<CargoHolder>().Count()));
		Assert.Same(to.transform, to.GetCargoAt(0).transform.parent);

		// Back for three more, the job stopped once the first is taken on takes no more.
		Assert.True(from.AddCargo(2, 3));
		transporter.SetCargoAttachCount(3);
		CargoHolder hold = transporter.GetComponent<CargoHolder>();
		while (hold.Count() == 0 && Time.time < 200f) Engine.Frames(1);
		transporter.StopCargo();
		Engine.Run(1f);
		Assert.Equal(1, hold.Count());

		// Dropped with no holder to take it, a container goes one level up: from a magazine at the
		// scene's root to the root, from one in a location to the location.
		Cargo dropped = from.GetCargoAt(0);
		from.DetachCargo(1);
		Assert.Equal((null, 0), (dropped.transform.parent, from.Count()));
		GameObject location = Obj("Location");
		var rack = Obj("Rack", location).AddComponent<CargoHolder>();
		rack.AddCargo(3, 1);
		dropped = rack.GetCargoAt(0);
		rack.DetachCargo(1);
		Assert.Same(location.transform, dropped.transform.parent);
	}

	[Fact]
	public void AnAIShipPursuesThePlayerFollowsItsPathTurnsBackAtTheEdgeAndJumpsOut()
	{
		var (player, _, _) = PlayerShip(0);
		ShipAI hunter = AIShip("Hunter", new Vector3(0f, 0f, 1000f), eParty.enemy);
		hunter.gameObject.SetActive(true);
		// The player's ship is found through the hull it carries, as any ship of its side.
		RunUntil(() => hunter.cannon.pTarget, 4f);
		Assert.Same(player.shipPivot.gameObject, hunter.cannon.pTarget);
		Assert.Equal(ShipFlyState.toPoint, hunter.engine.state);

		ShipAI ship = AIShip("Patrol", new Vector3(500f, 0f, 0f), eParty.enemy);
		ship.findTargets = false;
		ship.followPath = true;
		ship.pathParent = Obj("Path").AddComponent<ShipPath>();
		Obj("Node0", ship.pathParent.gameObject).transform.position = new Vector3(500f, 0f, 150f);
		Obj("Node1", ship.pathParent.gameObject).transform.position = new Vector3(500f, 0f, 300f);
		ship.pathParent.CalculatePath();
		ship.gameObject.SetActive(true);
		RunUntil(() => ship.engine.hold, 30f);
		Assert.True(ship.engine.hold);
		Assert.InRange(ship.engine.frontCollidePoint.position.z, 250f, 350f);

		ship.transform.position = new Vector3(500f, 0f, 3500f);
		Engine.Run(5.5f);
		Assert.Equal(ShipFlyState.back, ship.engine.state);
		// A mission's "JumpOut" with the constant 0f comes without its argument: the ship jumps at once,
		// pushed off (its collider off) for the last 0.4 s.
		Collider body = ship.GetComponent<Collider>();
		float JumpOut()
		{
			ship.gameObject.SendMessage("JumpOut", 0f);
			for (int i = 0; i < 100 && body.enabled; i++) Engine.Frames(1);
			Vector3 from = ship.transform.position;
			Engine.Run(0.5f);
			return Vector3.Distance(from, ship.transform.position);
		}
		float first = JumpOut();
		Assert.False(ship.gameObject.activeSelf);
		Assert.DoesNotContain(Engine.errors, e => e.Contains("JumpOut"));
		// Taken from the pool and sent out again, it is pushed off as far as the first time.
		ship.gameObject.SetActive(true);
		Assert.InRange(JumpOut(), first * 0.95f, first * 1.05f);
	}

	[Fact]
	public void AShipTakingUpItsPathMidRouteHeadsForTheClosestNodeNotTheFirst()
	{
		ShipAI ship = AIShip("Patrol", Vector3.zero, eParty.enemy);
		ship.findTargets = false;
		ship.followPath = true;
		ship.pathParent = Obj("Path").AddComponent<ShipPath>();
		for (int i = 0; i < 3; i++) Obj("Node" + i, ship.pathParent.gameObject).transform.position = new Vector3(0f, 0f, 200f + 300f * i);
		ship.pathParent.CalculatePath();
		ship.gameObject.SetActive(true);
		Engine.Run(2f);
		// Set down by the third node, it goes on to it and ends its route there.
		ship.transform.position = new Vector3(0f, 0f, 740f);
		ship.FollowClosestPathNode();
		RunUntil(() => ship.engine.hold, 5f);
		Assert.True(ship.engine.hold);
		Assert.InRange(ship.engine.frontCollidePoint.position.z, 760f, 850f);
	}

	[Fact]
	public void AnAIGunThatShootsAtItsTargetAimsItsShotStraightAtIt()
	{
		var (player, _, _) = PlayerShip(0);
		Player.SetPos(new Vector3(-20f, 0f, 300f));
		ShipAI ship = AIShip("Gunship", Vector3.zero, eParty.enemy);
		ship.findTargets = false;
		ship.GetComponent<ShipEngine>().hold = true;
		ship.cannon.shotAtTarget = true;
		ship.gameObject.SetActive(true);
		// Its target given as ShipAI and CannonAI give it: in reach, 4 degrees off the barrel's line.
		GameObject target = player.shipPivot.gameObject;
		ship.cannon.SetTarget(target);
		Engine.Run(0.5f);
		Assert.DoesNotContain(Engine.errors, e => e.Contains("Exception"));
		Transform shot = GameObject.Find("Green(Clone)").transform;
		Vector3 aim = (target.transform.position - ship.cannon.barrel[0].position).normalized;
		Assert.InRange(Vector3.Dot(shot.forward, aim), 0.99999f, 1.00001f);
	}

	[Fact]
	public void AShipEngineWithoutASoundStartsHeldGoesAndHoldsAgain()
	{
		ShipAI ship = AIShip("Drone", new Vector3(0f, 0f, 500f), eParty.enemy);
		ship.findTargets = false;
		var engine = ship.GetComponent<ShipEngine>();
		engine.engineSFX = null;
		engine.engineType = 0; // its own flame, whose thrust follows the speed
		engine.engine[0].gameObject.AddComponent<MeshRenderer>();
		engine.hold = true;
		ship.gameObject.SetActive(true);
		Engine.Run(1f);
		Assert.Equal(new Vector3(0f, 0f, 500f), ship.transform.position);
		engine.hold = false;
		Engine.Run(2f);
		Assert.True(engine.GetCurrentSpeed() > 30f);
		engine.hold = true;
		Engine.Run(3f);
		Assert.True(engine.GetCurrentSpeed() < 3f);
		Assert.Empty(Engine.errors);
	}

	/// <summary>Takes the objectives whose destruction it is told of, as a mission does.</summary>
	class Objectives : MonoBehaviour
	{
		public GameObject destroyed;
		public void OnDestroyObjective(GameObject go) { destroyed = go; }
	}

	[Fact]
	public void AnObjectiveWithOnlyASecondListenerTellsItOfItsDestruction()
	{
		var mission = Obj("Mission").AddComponent<Objectives>();
		GameObject beacon = Obj("Beacon", null, false);
		beacon.AddComponent<Party>().party = eParty.enemy;
		var hull = beacon.AddComponent<Hull>();
		hull.type = hullType.Objective;
		hull.expl = Effect("Expl_Fighter");
		hull.secondListener = mission.gameObject;
		beacon.SetActive(true);
		Engine.Frames(1);
		hull.Hit(new DamageInfo { damage = 500f });
		Assert.Same(beacon, mission.destroyed);
	}

	[Fact]
	public void ABigShipsTurretsTurnOnThePlayerAboveThemFireAndSleepWhileThePlayerIsFar()
	{
		var (_, hull, _) = PlayerShip(0);
		GameObject ship = Obj("Destroyer", null, false);
		ship.AddComponent<Party>().party = eParty.enemy;
		GameObject turrets = Obj("Turrets", ship);
		var guns = turrets.AddComponent<BigShipCannonsManager>();
		GameObject mount = Obj("Turret", turrets);
		mount.AddComponent<Party>().party = eParty.enemy; // its copies wake before they are placed on the ship
		var turret = mount.AddComponent<CannonAI>();
		turret.pTurret = Obj("Mount", turret.gameObject).transform;
		turret.pBarrel = Obj("Barrel", turret.pTurret.gameObject).transform;
		var gun = turret.pBarrel.gameObject.AddComponent<Cannon>();
		gun.missile = Missile("Green", eMissileType.green, 200f, 10f);
		gun.barrel = new[] { Obj("Muzzle", turret.pBarrel.gameObject).transform };
		gun.barrel[0].localPosition = new Vector3(0f, 0f, 3f);
		guns.mainCannon = turret.gameObject;
		foreach (float x in new[] { -50f, 50f }) Obj("cannonPos", turrets).transform.localPosition = new Vector3(x, 0f, 0f);
		ship.transform.position = new Vector3(0f, -100f, 200f);
		ship.SetActive(true);

		// The two placeholders carry copies of the main turret; each finds the player above it, turns and fires.
		CannonAI[] all = ship.GetComponentsInChildren<CannonAI>();
		Assert.Equal(3, all.Length);
		Engine.Frames(1);
		RunUntil(() => hull.GetShield() < 200, 20f);
		Assert.All(all, t => Assert.Same(hull.gameObject, t.pEnemy));
		Assert.True(hull.GetShield() < 200);
		// Far from the player the turrets are switched off.
		Player.SetPos(new Vector3(3000f, 0f, 0f));
		Engine.Run(1f);
		Assert.All(all, t => Assert.False(t.gameObject.activeSelf));
	}

	[Fact]
	public void TheBaseDocksTheShipFacingInOpensItsDoorChargesTheShieldAndLetsItGo()
	{
		var (player, hull, _) = PlayerShip(0);
		RadarScreen(player.shipPivot);
		GameObject b = Obj("Base", null, false);
		var gate = b.AddComponent<BaseGate>();
		gate.dockable = true;
		gate.baseInterior = Obj("Interior", b, false);
		gate.blastDoor = Obj("BlastDoor", b).transform;
		gate.blastDoor.localPosition = new Vector3(0f, 0f, 80f);
		Transform Cube(string name, float z, float size)
		{
			GameObject cube = Obj(name, b);
			cube.AddComponent<MeshRenderer>();
			cube.transform.localPosition = new Vector3(0f, 0f, z);
			cube.transform.localScale = Vector3.one * size;
			return cube.transform;
		}
		gate.dockCube = Cube("DockCube", 0f, 40f);
		gate.insideBaseCube = Cube("InsideCube", 40f, 80f);
		gate.outsideBaseCube = Cube("OutsideCube", 100f, 200f);
		var charger = Cube("ShieldCharger", 0f, 40f).gameObject.AddComponent<ShieldCharger>();
		charger.beam = Obj("Beam", charger.gameObject, false);
		Player.SetPos(new Vector3(0f, 0f, 500f));
		Player.SetRotation(Quaternion.Euler(0f, 180f, 0f));
		b.SetActive(true);

		// Far out the door stays shut; before the base it opens and the interior shows.
		Engine.Run(3f);
		Assert.Equal((0f, false), (gate.blastDoor.position.y, gate.baseInterior.activeSelf));
		Player.SetPos(new Vector3(0f, 0f, 150f));
		Engine.Run(3f);
		Assert.Equal((0.5f, true), (Player.GetSpeed(), gate.baseInterior.activeSelf));
		Assert.True(gate.blastDoor.position.y > 10f);
		// Into the dock sideways the ship stops but does not dock; facing in, it docks.
		Player.SetPos(Vector3.zero);
		Player.SetRotation(Quaternion.Euler(0f, 90f, 0f));
		Engine.Frames(2);
		Assert.Equal((0f, false), (Player.GetSpeed(), Player.docked));
		Player.SetRotation(Quaternion.Euler(0f, 180f, 0f));
		Engine.Frames(2);
		Assert.True(Player.docked);
		Assert.False(Player.canJump);

		// A weak shield is charged at the dock.
		hull.Hit(new DamageInfo { damage = 150f });
		Engine.Run(2f);
		Assert.InRange(hull.GetShield(), 60, 80);

		// Facing out, the ship is let go: it crawls, and is undocked after a while.
		Player.SetRotation(Quaternion.identity);
		Engine.Frames(2);
		Assert.Equal((0.2f, true), (Player.GetSpeed(), Player.docked));
		Engine.Run(4.5f);
		Assert.False(Player.docked);
		// Back in open space: full speed, jumps allowed, the door shuts and the interior hides.
		Player.SetPos(new Vector3(0f, 0f, 500f));
		Engine.Run(3f);
		Assert.Equal((1f, true), (Player.GetSpeed(), Player.canJump));
		Assert.Equal((0f, false), (gate.blastDoor.position.y, gate.baseInterior.activeSelf));
	}

	[Fact]
	public void TheChargerFillsAQuarterShieldToTheShipsMaximum()
	{
		var (_, hull, _) = PlayerShip(0);
		Engine.Frames(1);
		hull.Hit(new DamageInfo { damage = 150f });
		GameObject ch = Obj("ShieldCharger", null, false);
		ch.transform.localScale = Vector3.one * 40f;
		var charger = ch.AddComponent<ShieldCharger>();
		charger.beam = Obj("Beam", ch, false);
		charger.beam.AddComponent<Beam>();
		ch.SetActive(true);
		Engine.Run(20f);
		Assert.Equal(("100%", false), (hull.shieldText.text, charger.beam.activeSelf));
	}

	[Fact]
	public void TheBaseConsoleShowsItsTextAndClosingItLetsTheShipGo()
	{
		PlayerShip(0);
		GameObject go = Obj("BaseConsole", null, false);
		var console = go.AddComponent<BaseConsole>();
		console.text = Text("Text", go);
		console.buttonClose = Obj("Close", go);
		go.SetActive(true);
		Assert.False(BaseConsole.IsVisible()); // it starts hidden
		BaseConsole.Show("Repairs done");
		Assert.Equal((true, "Repairs done", true), (BaseConsole.IsVisible(), console.text.text, console.buttonClose.activeSelf));
		Player.Dock();
		console.CloseConsoleNow();
		Engine.Run(4.5f);
		Assert.Equal((false, false), (BaseConsole.IsVisible(), Player.docked));
	}
}
