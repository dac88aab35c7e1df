// The missions ("Missions/Mission{N}", each its Mission_N script with the objects its flow reads)
// and the locations that load with them ("Locations/Location_ID"). Location ids refer to the map
// that the space scene lays out (clusters below): a hub (an id ending in 00) and eight locations
// around it, within jumping range of each other.
using System.Linq;
using UnityEngine;

static partial class Prefabs
{
	/// <summary>The clusters of the map: the hub's id and its place.</summary>
	public static readonly (int hub, Vector3 center)[] clusters =
	{
		(100, new Vector3(0f, 0f, 0f)),
		(200, new Vector3(0f, 0f, 540f)),
		(300, new Vector3(540f, 0f, 0f)),
	};

	/// <summary>The places of a cluster's locations 1 to 8 around its hub: 1 and 2 behind and before it along z.</summary>
	public static readonly Vector3[] aroundHub =
	{
		new Vector3(0f, 0f, -40f), new Vector3(0f, 0f, 40f), new Vector3(-40f, 0f, 0f), new Vector3(40f, 0f, 0f),
		new Vector3(-28f, 0f, -28f), new Vector3(28f, 0f, -28f), new Vector3(-28f, 0f, 28f), new Vector3(28f, 0f, 28f),
	};

	/// <summary>
	/// Location ids with a portal in them (Portal.location is set by the mission that uses it). The
	/// portal of 102 stands open: the missions that pass it (6, 100) go through as it is, those that
	/// want it shut first (2, 18) disable it.
	/// </summary>
	static readonly int[] portalLocations = { 100, 102, 106, 200, 202, 300, 301, 302 };

	static void RegisterMissions()
	{
		foreach (int id in portalLocations)
		{
			int location = id;
			Add("Locations/Location_" + location, () => LocationWithPortal(location));
		}
		Add("Missions/Mission1", Mission1);
		Add("Missions/Mission2", Mission2);
		Add("Missions/Mission3", Mission3);
		Add("Missions/Mission4", Mission4);
		Add("Missions/Mission5", Mission5);
		Add("Missions/Mission6", Mission6);
		Add("Missions/Mission7", Mission7);
		Add("Missions/Mission8", Mission8);
		Add("Missions/Mission9", Mission9);
		Add("Missions/Mission10", Mission10);
		Add("Missions/Mission11", Mission11);
		Add("Missions/Mission14", Mission14);
		Add("Missions/Mission15", Mission15);
		Add("Missions/Mission16", Mission16);
		Add("Missions/Mission17", Mission17);
		Add("Missions/Mission18", Mission18);
		Add("Missions/Mission100", Mission100);
		Add("Missions/Mission101", Mission101);
		Add("Missions/Mission999", Mission999);
		Add("Drops/Rockets", () => Drop("Rockets", CollectibleType.Rockets));
		Add("Ships/AllyFighter", () => AllyFighter());
		Add("Ships/Cruiser", () => Cruiser());
		Add("Ships/PortalShip", () => PortalShip());
		Add("Drops/PowerCell", () => Drop("PowerCell", CollectibleType.powerCell));
	}

	static GameObject LocationWithPortal(int id)
	{
		GameObject go = new GameObject("Location_" + id);
		GameObject portalObject = Make.Obj("Portal", go);
		portalObject.AddComponent<AudioSource>();
		var portal = portalObject.AddComponent<Portal>();
		portal.auraObject = Make.Obj("Aura", portalObject);
		portal.tunnelPrefab = Get("Effects/PortalTunnel");
		portal.location = id;
		portal.isEnabled = id == 102;
		return go;
	}

	// ---- the pieces that missions place

	/// <summary>Where the player starts: a marker whose renderer the mission hides.</summary>
	static Transform StartPoint(GameObject parent, Vector3 position, Quaternion rotation)
	{
		Transform start = Make.Add<MeshRenderer>("Start", parent).transform;
		start.position = position;
		start.rotation = rotation;
		return start;
	}

	/// <summary>
	/// A friendly base with its dock: the three cubes (dock, inside, outside) are sized by their
	/// scale and lie along the dock's forward, which points out of the base; the blast door at the
	/// mouth, shut, with the interior hidden behind it; the shield charger over the dock, its
	/// reach the charger's scale, its beam off.
	/// </summary>
	static BaseGate Base(GameObject parent, Vector3 dockPosition, Quaternion rotation, bool dockable)
	{
		GameObject go = Make.Obj("Base", parent);
		go.transform.position = dockPosition;
		var gate = go.AddComponent<BaseGate>();
		gate.dockable = dockable;
		gate.baseInterior = Make.Obj("Interior", go, false);
		gate.blastDoor = Make.Obj("BlastDoor", go).transform;
		gate.blastDoor.localPosition = new Vector3(0f, 0f, 80f);
		gate.dockCube = Cube("DockCube", go, Vector3.zero, 40f);
		gate.insideBaseCube = Cube("InsideCube", go, new Vector3(0f, 0f, 40f), 80f);
		gate.outsideBaseCube = Cube("OutsideCube", go, new Vector3(0f, 0f, 100f), 200f);
		var charger = Cube("ShieldCharger", go, Vector3.zero, 40f).gameObject.AddComponent<ShieldCharger>();
		charger.beam = Make.Add<Beam>("Beam", charger.gameObject, false).gameObject;
		go.transform.rotation = rotation;
		return gate;
	}

	static Transform Cube(string name, GameObject parent, Vector3 localPosition, float size)
	{
		Transform cube = Make.Add<MeshRenderer>(name, parent).transform;
		cube.localPosition = localPosition;
		cube.localScale = Vector3.one * size;
		return cube;
	}

	/// <summary>An enemy satellite, a mission objective: tagged "Objective", with its hull and collider.</summary>
	static GameObject Satellite(GameObject parent, Vector3 position)
	{
		GameObject go = Make.Add<MeshRenderer>("Satellite", parent).gameObject;
		go.tag = "Objective";
		go.layer = 9;
		go.transform.position = position;
		go.transform.localScale = Vector3.one * 40f;
		go.AddComponent<Collider>();
		go.AddComponent<Party>().party = eParty.enemy;
		var hull = go.AddComponent<Hull>();
		hull.type = hullType.Satellite;
		hull.radarType = RadarType.satellite;
		hull.addToRadar = true;
		hull.voice = eVoiceHull.Satellite_destroyed;
		hull.expl = Get("Effects/Expl_Fighter");
		return go;
	}

	static Squadron Squadron(GameObject parent, Vector3 position, string ship, int count, float waves)
	{
		var squadron = Make.Add<Squadron>("Squadron", parent);
		squadron.transform.position = position;
		squadron.prefab = new GameObject[count];
		for (int i = 0; i < count; i++) squadron.prefab[i] = Get(ship);
		squadron.waves = waves;
		squadron.spreadX = 30f;
		squadron.voice = eVoiceSquadron.Enemy_approach;
		return squadron;
	}

	static Spawner Spawner(GameObject parent, string name, Vector3 position, string ship)
	{
		var spawner = Make.Add<Spawner>(name, parent);
		spawner.transform.position = position;
		spawner.prefab = Get(ship);
		return spawner;
	}

	/// <summary>A path of AI ships: its nodes are its children, in order.</summary>
	static ShipPath Path(GameObject parent, string name, params Vector3[] nodes)
	{
		var path = Make.Add<ShipPath>(name, parent);
		for (int i = 0; i < nodes.Length; i++) Make.Obj("Node" + i, path.gameObject).transform.position = nodes[i];
		return path;
	}

	/// <summary>A cargo holder standing in space (a magazine, a station's dock).</summary>
	static CargoHolder Holder(GameObject parent, string name, Vector3 position)
	{
		var holder = Make.Add<CargoHolder>(name, parent);
		holder.transform.position = position;
		return holder;
	}

	/// <summary>A portal that belongs to the mission (not to a location): aura, tunnel and sound.</summary>
	static Portal MissionPortal(GameObject parent, string name, Vector3 position)
	{
		GameObject go = Make.Obj(name, parent);
		go.transform.position = position;
		go.AddComponent<AudioSource>();
		var portal = go.AddComponent<Portal>();
		portal.auraObject = Make.Obj("Aura", go);
		portal.tunnelPrefab = Get("Effects/PortalTunnel");
		return portal;
	}

	/// <summary>A crate to pick up: rockets or a power cell, with its marker.</summary>
	static GameObject Drop(string name, CollectibleType type)
	{
		GameObject go = Piece(name);
		go.tag = "Collectible";
		Make.Add<MeshRenderer>("Marker", go);
		go.AddComponent<Collider>().isTrigger = true;
		go.AddComponent<Collectible>().type = type;
		return go;
	}

	/// <summary>
	/// A wingman waiting to join the crew ("army_Recruit" + its slot): a friendly fighter with its
	/// cannon on the hull, as the crew code reads it. It lies outside the mission's locations, which
	/// are destroyed behind the player, so that it jumps on with the player.
	/// </summary>
	static ShipAI CrewShip(GameObject mission, int memberID, Vector3 position)
	{
		GameObject go = Ship("army_Recruit" + memberID, hullType.Fighter, RadarType.fighter, 100, 40f, 10f);
		go.transform.parent = mission.transform;
		go.transform.position = position;
		go.GetComponent<Party>().party = eParty.friend;
		var ai = go.GetComponent<ShipAI>();
		ai.crewMemberID = memberID;
		UnityEngine.Object.DestroyImmediate(ai.cannon.gameObject);
		var cannon = ai.cannon = go.AddComponent<Cannon>();
		cannon.missile = Get("Missiles/Green");
		cannon.barrel = new[] { Make.Obj("Barrel", go).transform };
		cannon.barrel[0].localPosition = new Vector3(0f, 0f, 10f);
		go.AddComponent<ScreenQuad>();
		var member = go.AddComponent<CrewMemberBehaviour>();
		member.memberID = memberID;
		member.recrute = true;
		return ai;
	}

	/// <summary>A spawner of a ship of the player's side.</summary>
	static Spawner Ally(Spawner spawner)
	{
		spawner.assignParty = eParty.friend;
		return spawner;
	}

	/// <summary>A fighter of the player's side, for the squadrons that fly with the player.</summary>
	static GameObject AllyFighter()
	{
		GameObject go = Ship("AllyFighter", hullType.Fighter, RadarType.fighter, 50, 40f, 10f);
		go.GetComponent<Party>().party = eParty.friend;
		return go;
	}

	/// <summary>An enemy cruiser with its charged plasma cannon (Mission_8 has it fire at the portal ship).</summary>
	static GameObject Cruiser()
	{
		GameObject go = Ship("Cruiser", hullType.Destroyer, RadarType.destroyer, 2000, 10f, 120f);
		var plasma = go.AddComponent<PlasmaCannon>();
		plasma.cannon = go.GetComponent<ShipAI>().cannon;
		plasma.chargeEffect = Make.Obj("Charge", go);
		plasma.chargeEffect.SetActive(false);
		return go;
	}

	/// <summary>The portal station: a corvette that carries a portal, unharmed until the flow blows it up.</summary>
	static GameObject PortalShip()
	{
		GameObject go = Ship("PortalShip", hullType.Corvette, RadarType.corvette, 400, 20f, 40f);
		go.GetComponent<ShipEngine>().hold = true;
		go.GetComponent<Hull>().immune = true;
		go.AddComponent<DestructionManager>();
		go.AddComponent<AudioSource>();
		var portal = go.AddComponent<Portal>();
		portal.auraObject = Make.Obj("Aura", go);
		portal.tunnelPrefab = Get("Effects/PortalTunnel");
		return go;
	}

	static GameObject[] Objects(GameObject parent, string name, int count)
	{
		var list = new GameObject[count];
		for (int i = 0; i < count; i++) list[i] = Make.Obj(name + i, parent);
		return list;
	}

	static Transform Point(GameObject parent, string name, Vector3 position)
	{
		Transform point = Make.Obj(name, parent).transform;
		point.position = position;
		return point;
	}

	// ---- the missions

	/// <summary>
	/// The training (Mission_rings): a ring course in location 108, where the console greets the
	/// pilot: the rings lie in a line to the right of the start, so that the pilot turns to them.
	/// </summary>
	static GameObject Mission1()
	{
		GameObject go = new GameObject("Mission1");
		var mission = go.AddComponent<Mission_rings>();
		mission.start = StartPoint(go, Vector3.zero, Quaternion.identity);
		mission.rings = Make.Obj("Rings", go);
		for (int i = 0; i < 4; i++) Make.Add<SpaceRing>("Ring" + i, mission.rings).transform.position = new Vector3(500f + 300f * i, 0f, 280f);
		return go;
	}

	/// <summary>
	/// The tutorial: the player leaves the base of location 101 (loc1, with three satellites in
	/// front of it and a squadron that waits for the first hit), jumps to 102 whose portal leads to
	/// 200, where the base of loc2 takes the docking ship. Both jumps run along +z on the map, and
	/// the ship arrives 2000 back along its jump, so each location's pieces lie on that line.
	/// </summary>
	static GameObject Mission2()
	{
		GameObject go = new GameObject("Mission2");
		var mission = go.AddComponent<Mission_2>();
		mission.location = new[] { 101, 102, 200 };
		mission.loc1 = Make.Obj("Loc1", go);
		mission.start = StartPoint(mission.loc1, Vector3.zero, Quaternion.identity);
		Base(mission.loc1, Vector3.zero, Quaternion.identity, false);
		for (int i = 0; i < 3; i++) Satellite(mission.loc1, new Vector3(0f, 0f, 500f + 150f * i));
		mission.squadron = Squadron(mission.loc1, new Vector3(600f, 0f, 1200f), "Ships/Fighter", 2, 1f);
		mission.portalQuad = Make.Add<MeshRenderer>("PortalQuad", go).gameObject;
		mission.loc2 = Make.Obj("Loc2", go);
		Base(mission.loc2, new Vector3(0f, 0f, -1200f), Quaternion.Euler(0f, 180f, 0f), true);
		return go;
	}

	/// <summary>
	/// The escort: the player leaves the base of location 101 and jumps to 102 (loc2), where the
	/// Rosynant and the three held squadrons wait (the first sends two waves of two fighters: four,
	/// as the flow's count says); then on to 103 (loc3), whose base lies on the line of the jump
	/// from 102, ahead of the arriving ship, and docks it.
	/// </summary>
	static GameObject Mission3()
	{
		GameObject go = new GameObject("Mission3");
		var m = go.AddComponent<Mission_3>();
		m.location = new[] { 101, 102, 103 };
		m.loc1 = Make.Obj("Loc1", go);
		m.loc2 = Make.Obj("Loc2", go);
		m.loc3 = Make.Obj("Loc3", go);
		m.start = StartPoint(m.loc1, Vector3.zero, Quaternion.identity);
		Base(m.loc1, Vector3.zero, Quaternion.identity, false);
		m.rosynant = Ally(Spawner(m.loc2, "Rosynant", new Vector3(0f, 0f, -1500f), "Ships/Corvette"));
		m.rockets = Get("Drops/Rockets");
		m.squadron = new[] { Squadron(m.loc2, new Vector3(500f, 0f, 500f), "Ships/Fighter", 2, 2f), Squadron(m.loc2, new Vector3(-500f, 0f, 500f), "Ships/Fighter", 2, 1f), Squadron(m.loc2, new Vector3(0f, 0f, 800f), "Ships/Fighter", 2, 1f) };
		foreach (Squadron s in m.squadron) s.hold = true;
		Vector3 to103 = new Vector3(-1f, 0f, -1f).normalized;
		Base(m.loc3, to103 * -1200f, Quaternion.LookRotation(-to103), true);
		return go;
	}

	static GameObject Mission4()
	{
		GameObject go = new GameObject("Mission4");
		var m = go.AddComponent<Mission_4>();
		m.location = new[] { 101, 102, 103 };
		m.loc1 = Make.Obj("Loc1", go);
		m.loc2 = Make.Obj("Loc2", go);
		m.start = StartPoint(m.loc1, Vector3.zero, Quaternion.identity);
		Base(m.loc1, Vector3.zero, Quaternion.identity, false);
		m.rosynant = Ally(Spawner(m.loc1, "Rosynant", new Vector3(100f, 0f, 100f), "Ships/Corvette"));
		m.magazineA = Holder(m.loc1, "MagazineA", new Vector3(-500f, 0f, 300f));
		m.magazineB = Holder(m.loc1, "MagazineB", new Vector3(0f, 0f, 600f));
		m.magazineC = Holder(m.loc1, "MagazineC", new Vector3(500f, 0f, 300f));
		m.sTransporterAB = Ally(Spawner(m.loc1, "TransporterAB", new Vector3(-400f, 0f, 300f), "Ships/Transporter"));
		m.sTransporterBC = Ally(Spawner(m.loc1, "TransporterBC", new Vector3(400f, 0f, 300f), "Ships/Transporter"));
		m.pathAB = Path(m.loc1, "PathAB", new Vector3(-500f, 0f, 400f), new Vector3(0f, 0f, 500f));
		m.pathBC = Path(m.loc1, "PathBC", new Vector3(0f, 0f, 500f), new Vector3(500f, 0f, 400f));
		m.achilles = Spawner(m.loc2, "Achilles", new Vector3(0f, 0f, 0f), "Ships/Destroyer");
		m.briseis = Spawner(m.loc2, "Briseis", new Vector3(800f, 0f, 800f), "Ships/Destroyer");
		m.briseis.gameObject.SetActive(false);
		m.frigate = Spawner(m.loc2, "Frigate", new Vector3(-800f, 0f, 800f), "Ships/Corvette");
		m.frigate.gameObject.SetActive(false);
		m.transporter = Ally(Spawner(m.loc2, "Transporter", new Vector3(0f, 0f, 300f), "Ships/Transporter"));
		m.transporter.gameObject.SetActive(false);
		m.sqEnemy = new[] { Squadron(m.loc2, new Vector3(600f, 0f, 600f), "Ships/Fighter", 2, 1f), Squadron(m.loc2, new Vector3(-600f, 0f, 600f), "Ships/Fighter", 2, 1f) };
		foreach (Squadron s in m.sqEnemy) s.hold = true;
		m.achillesCargo = Holder(m.loc2, "AchillesCargo", new Vector3(0f, -50f, 0f));
		m.endHolder = Holder(m.loc2, "EndHolder", new Vector3(0f, 0f, 1000f));
		m.jumpPoint = Point(m.loc2, "JumpPoint", new Vector3(0f, 0f, 1500f));
		m.dropRockets = Get("Drops/Rockets");
		// The Achilles and its fight lie 700 back along the jump from 101, clear of the open portal of 102.
		m.loc2.transform.position = new Vector3(0f, 0f, -700f);
		return go;
	}

	/// <summary>
	/// The convoy: the ship jumps along +z to 102 (loc2), where the fighters come head-on at it, one
	/// squadron behind the other, and the corvette flies with it; the convoy and the transporter wait
	/// far behind the arriving ship, out of the fighters' reach while they fight it.
	/// </summary>
	static GameObject Mission5()
	{
		GameObject go = new GameObject("Mission5");
		var m = go.AddComponent<Mission_5>();
		m.location = new[] { 101, 102, 103 };
		m.loc1 = Make.Obj("Loc1", go);
		m.loc2 = Make.Obj("Loc2", go);
		m.loc3 = Make.Obj("Loc3", go);
		m.start = StartPoint(m.loc1, Vector3.zero, Quaternion.identity);
		m.enforcer = Ally(Spawner(m.loc2, "Enforcer", new Vector3(100f, 0f, 0f), "Ships/Corvette"));
		m.enforcer.gameObject.SetActive(false);
		m.transporter = Ally(Spawner(m.loc2, "Transporter", new Vector3(-100f, 0f, 0f), "Ships/Transporter"));
		m.transporter.gameObject.SetActive(false);
		m.convoy = new[] { Ally(Spawner(m.loc2, "Convoy1", new Vector3(0f, 0f, -7000f), "Ships/Transporter")), Ally(Spawner(m.loc2, "Convoy2", new Vector3(0f, 0f, -7200f), "Ships/Transporter")) };
		m.squadron = new GameObject[4].Select((_, i) => Squadron(m.loc2, new Vector3(60f, 0f, 1000f * i - 1000f), "Ships/Fighter", 2, 1f)).ToArray();
		foreach (Squadron s in m.squadron) s.hold = true;
		m.dropCell = Get("Drops/PowerCell");
		m.dropRockets = Get("Drops/Rockets");
		m.transporterPosition = Point(m.loc2, "TransporterPosition", new Vector3(-100f, 0f, -7100f));
		m.enforcerPosition = Point(m.loc2, "EnforcerPosition", new Vector3(100f, 0f, -1800f));
		m.jumpDir = Point(m.loc2, "JumpDir", new Vector3(0f, 0f, 2000f));
		m.convoy1Park = Point(m.loc3, "Convoy1Park", new Vector3(0f, 0f, 200f));
		m.convoy2Park = Point(m.loc3, "Convoy2Park", new Vector3(0f, 0f, 400f));
		m.transporterPark = Point(m.loc3, "TransporterPark", new Vector3(-100f, 0f, 300f));
		return go;
	}

	/// <summary>
	/// The lost cargo: from 101 a jump to 102, whose portal leads to hub 200 (loc2), where the ship
	/// arrives along +z as in the tutorial: the base's dock on that line, the cargo boxes ahead of it
	/// in reach of the docked ship's cannons, beyond them the fighter that waits for the boxes.
	/// Undocked, the ship leaves along -z and jumps to 201 (loc3: the transporter, the examine points on the line of
	/// the arrival, the Gravitor and a second squadron that wait), then on to 206.
	/// </summary>
	static GameObject Mission6()
	{
		GameObject go = new GameObject("Mission6");
		var m = go.AddComponent<Mission_6>();
		m.location = new[] { 101, 102, 200, 201, 206 };
		m.loc1 = Make.Obj("Loc1", go);
		m.loc2 = Make.Obj("Loc2", go);
		m.loc3 = Make.Obj("Loc3", go);
		m.start = StartPoint(m.loc1, Vector3.zero, Quaternion.identity);
		Base(m.loc2, new Vector3(0f, 0f, -1200f), Quaternion.Euler(0f, 180f, 0f), true);
		m.checkpoint = Point(m.loc2, "Checkpoint", new Vector3(0f, 0f, -1200f));
		m.squadron = new[] { Squadron(m.loc2, new Vector3(0f, 0f, 600f), "Ships/Fighter", 1, 1f), Squadron(m.loc3, new Vector3(600f, 0f, 600f), "Ships/Fighter", 2, 1f) };
		foreach (Squadron s in m.squadron) s.hold = true;
		m.camuflageMat = new[] { new Material("Camouflage1"), new Material("Camouflage2") };
		m.boxParent = Make.Obj("Boxes", m.loc2);
		for (int i = 0; i < 3; i++) Satellite(m.boxParent, new Vector3(40f * i - 40f, 0f, -700f + 50f * i)).name = "Box" + i;
		m.partsParent = Make.Obj("Parts", m.loc2).transform;
		m.examinePoints = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			m.examinePoints[i] = Point(m.loc3, "Examine" + i, new Vector3(0f, 0f, 1500f - 400f * i));
			m.examinePoints[i].gameObject.AddComponent<ScreenQuad>().enabled = false;
		}
		m.dropPrefab = Get("Drops/PowerCell");
		m.sTransporter = Spawner(m.loc3, "Transporter", new Vector3(300f, 0f, 1200f), "Ships/Transporter");
		m.transporterPath = Path(m.loc3, "TransporterPath", new Vector3(300f, 0f, 800f), new Vector3(300f, 0f, 0f));
		m.gravitor = Spawner(m.loc3, "Gravitor", new Vector3(0f, 0f, -200f), "Ships/Corvette");
		m.gravitor.gameObject.SetActive(false);
		m.camouflage = Make.Add<MeshRenderer>("Camouflage", go).gameObject;
		return go;
	}

	/// <summary>
	/// The destroyers: the fighters ahead of the ship, and the destroyers coming one after the other
	/// along its line to the base by the corvette.
	/// </summary>
	static GameObject Mission7()
	{
		GameObject go = new GameObject("Mission7");
		var m = go.AddComponent<Mission_7>();
		m.location = new[] { 101 };
		m.loc1 = Make.Obj("Loc1", go);
		m.start = StartPoint(m.loc1, Vector3.zero, Quaternion.identity);
		m.friendSquadron = new[] { Squadron(m.loc1, new Vector3(-300f, 0f, 0f), "Ships/AllyFighter", 2, 1f) };
		foreach (Squadron s in m.friendSquadron) s.hold = true;
		m.corvette = Ally(Spawner(m.loc1, "Corvette", new Vector3(0f, 0f, 200f), "Ships/Corvette"));
		m.enemySquadron = new[] { Squadron(m.loc1, new Vector3(0f, 0f, 1000f), "Ships/Fighter", 2, 1f), Squadron(m.loc1, new Vector3(0f, 0f, 1500f), "Ships/Fighter", 2, 1f) };
		foreach (Squadron s in m.enemySquadron) s.hold = true;
		m.rocketSpawnPoint = Point(m.loc1, "RocketSpawnPoint", new Vector3(0f, -50f, 200f));
		m.rocketPrefab = Get("Drops/Rockets");
		// The shield charger by the corvette, its reach its scale, its beam off; the ship that heads for it slows near it.
		var charger = Cube("ShieldCharger", m.loc1, new Vector3(0f, 0f, 200f), 60f).gameObject.AddComponent<ShieldCharger>();
		charger.beam = Make.Add<Beam>("Beam", charger.gameObject, false).gameObject;
		charger.gameObject.AddComponent<SlowNearObject>().target = charger.transform;
		m.shieldCharger = charger.gameObject;
		m.spawnerDestroyer = new[] { Spawner(m.loc1, "Destroyer1", new Vector3(0f, 0f, 1800f), "Ships/Destroyer"), Spawner(m.loc1, "Destroyer2", new Vector3(0f, 0f, 2400f), "Ships/Destroyer") };
		foreach (Spawner d in m.spawnerDestroyer) d.gameObject.SetActive(false);
		m.destroyerPath = new[] { Path(m.loc1, "DestroyerPath1", new Vector3(0f, 0f, 1700f), new Vector3(0f, 0f, 300f)), Path(m.loc1, "DestroyerPath2", new Vector3(0f, 0f, 2300f), new Vector3(0f, 0f, 300f)) };
		return go;
	}

	/// <summary>
	/// The gate: the battle at the portal of 102 (loc2: the cruiser, both squadrons held until the
	/// battle and the allies until they come, the portal station, ours), then the jump back to 101
	/// (loc3: a hub is out of the jump range of 102), where the gate with its beams and activation
	/// points on its ring lies ahead of the arriving ship.
	/// </summary>
	static GameObject Mission8()
	{
		GameObject go = new GameObject("Mission8");
		var m = go.AddComponent<Mission_8>();
		m.location = new[] { 101, 102, 101 };
		m.loc1 = Make.Obj("Loc1", go);
		m.loc2 = Make.Obj("Loc2", go);
		m.loc3 = Make.Obj("Loc3", go);
		m.start = StartPoint(m.loc1, Vector3.zero, Quaternion.identity);
		m.spawnerCruiser = Spawner(m.loc2, "Cruiser", new Vector3(0f, 0f, -800f), "Ships/Cruiser");
		m.sqEnemy = new[] { Squadron(m.loc2, new Vector3(60f, 0f, -1000f), "Ships/Fighter", 2, 1f), Squadron(m.loc2, new Vector3(-60f, 0f, -1000f), "Ships/Fighter", 2, 1f) };
		m.sqAlly = Squadron(m.loc2, new Vector3(0f, 0f, -2300f), "Ships/AllyFighter", 2, 1f);
		foreach (Squadron sq in m.sqEnemy.Append(m.sqAlly)) sq.hold = true;
		m.portal300 = Ally(Spawner(m.loc2, "Portal300", new Vector3(0f, 0f, -400f), "Ships/PortalShip"));
		m.beams = Objects(m.loc3, "Beam", 3);
		foreach (GameObject b in m.beams) b.AddComponent<Beam>();
		m.beamPoint = Point(m.loc3, "BeamPoint", new Vector3(0f, 0f, 300f));
		m.beamPoint.gameObject.AddComponent<ScreenQuad>().enabled = false;
		m.activationPoint = new[] { Point(m.loc3, "Activation0", new Vector3(-80f, 0f, 300f)), Point(m.loc3, "Activation1", new Vector3(0f, 80f, 300f)), Point(m.loc3, "Activation2", new Vector3(80f, 0f, 300f)) };
		m.gateObjective = Objects(m.loc3, "GateObjective", 3);
		foreach (GameObject o in m.gateObjective) o.AddComponent<ScreenQuad>().enabled = false;
		m.portal301 = MissionPortal(m.loc3, "Portal301", new Vector3(0f, 0f, 300f));
		m.guards = new[] { Spawner(m.loc3, "Guard", new Vector3(0f, 100f, 200f), "Ships/Fighter") };
		m.guardPath = Path(m.loc3, "GuardPath", new Vector3(-200f, 100f, 200f), new Vector3(200f, 100f, 200f));
		return go;
	}

	/// <summary>
	/// The dreadnought: the spies in 102 ahead of the arriving ship, with the mission's portal before
	/// the location's own; in 200 the dreadnought (its cannons at the ship's level), the stations, the
	/// frigate and the squadron; the ally base is the mission's own, hidden in 102 and shown in 200.
	/// </summary>
	static GameObject Mission9()
	{
		GameObject go = new GameObject("Mission9");
		var m = go.AddComponent<Mission_9>();
		m.location = new[] { 101, 102, 200 };
		m.loc1 = Make.Obj("Loc1", go);
		m.loc2 = Make.Obj("Loc2", go);
		m.loc3 = Make.Obj("Loc3", go);
		m.start = StartPoint(m.loc1, Vector3.zero, Quaternion.identity);
		// The enemy stations in 200, shielded (immune) until the dreadnought's cannons are down.
		m.destructionObjects = new[] { Satellite(m.loc3, new Vector3(-300f, 0f, -300f)), Satellite(m.loc3, new Vector3(0f, 0f, -300f)), Satellite(m.loc3, new Vector3(300f, 0f, -300f)) };
		foreach (GameObject o in m.destructionObjects)
		{
			o.GetComponent<Hull>().immune = true;
			o.AddComponent<ScreenQuad>().enabled = false;
		}
		m.beams = Objects(m.loc2, "Beam", 2);
		foreach (GameObject b in m.beams) b.AddComponent<Beam>();
		m.enemyStation = Point(m.loc3, "EnemyStation", new Vector3(0f, 0f, -300f)).gameObject;
		m.portal301 = MissionPortal(m.loc2, "Portal301", new Vector3(0f, 0f, -500f));
		m.allyBase = Ship("AllyBase", hullType.Destroyer, RadarType.destroyer, 5000, 10f, 200f);
		m.allyBase.GetComponent<Party>().party = eParty.friend;
		m.allyBase.GetComponent<ShipEngine>().hold = true;
		m.allyBase.transform.parent = go.transform;
		m.allyBase.transform.position = new Vector3(-400f, 0f, 0f);
		var shield = m.shield = Make.Add<ShieldSphere>("ShieldSphere", m.loc3);
		shield.shield = Make.Obj("Shield", shield.gameObject);
		shield.shieldPivot = Make.Obj("Pivot", shield.gameObject).transform;
		shield.shieldJoint = Make.Obj("Joint", shield.shieldPivot.gameObject).transform;
		shield.beam = Make.Add<Beam>("Beam", shield.gameObject).gameObject;
		shield.source = Make.Obj("Source", m.loc3);
		m.rocketPrefab = Get("Drops/Rockets");
		m.baseSFXstart = Make.Add<AudioSource>("BaseSound", m.loc1);
		m.baseJumpPosition = Point(m.loc3, "BaseJumpPosition", new Vector3(0f, 0f, 500f));
		// The allies go on with the player to 200, where the flow places them behind it: not in a location.
		m.allies = Squadron(go, new Vector3(-300f, 0f, 300f), "Ships/AllyFighter", 2, 1f);
		m.enemySquadron = Squadron(m.loc3, new Vector3(600f, 0f, 600f), "Ships/Fighter", 2, 1f);
		m.spySquadron = Squadron(m.loc2, new Vector3(0f, 0f, -1000f), "Ships/Fighter", 1, 1f);
		foreach (Squadron s in new[] { m.allies, m.enemySquadron, m.spySquadron }) s.hold = true;
		m.sDreadnought = Spawner(m.loc3, "Dreadnought", new Vector3(0f, -110f, -700f), "Ships/Destroyer");
		// The dreadnought itself takes no harm and holds its place (its cannons stay at the ship's level):
		// only its cannons fall, and it jumps away at the end.
		GameObject dreadnought = Destroyer();
		dreadnought.GetComponent<Hull>().immune = true;
		dreadnought.GetComponent<ShipEngine>().hold = true;
		m.sDreadnought.prefab = dreadnought;
		m.sTransporter = Ally(Spawner(m.loc2, "Transporter", new Vector3(200f, 0f, 0f), "Ships/Transporter"));
		m.sFrigate = Spawner(m.loc3, "Frigate", new Vector3(-600f, 0f, 600f), "Ships/Corvette");
		m.sFrigate.gameObject.SetActive(false);
		m.crewMember1 = CrewShip(go, 1, new Vector3(-50f, 0f, 50f));
		m.crewMember2 = CrewShip(go, 2, new Vector3(50f, 0f, 50f));
		return go;
	}

	static GameObject Mission10()
	{
		GameObject go = new GameObject("Mission10");
		var m = go.AddComponent<Mission_10>();
		m.location = new[] { 100, 200, 202 };
		m.loc1 = Make.Obj("Loc1", go);
		m.loc2 = Make.Obj("Loc2", go);
		m.loc3 = Make.Obj("Loc3", go);
		m.start = StartPoint(m.loc1, Vector3.zero, Quaternion.identity);
		// The stranded pilots ahead, shown by the flow; they stay with the player through the jumps.
		m.crewMember1 = CrewShip(go, 1, new Vector3(-50f, 0f, 300f));
		m.crewMember2 = CrewShip(go, 2, new Vector3(50f, 0f, 300f));
		m.crewMember1.gameObject.SetActive(false);
		m.crewMember2.gameObject.SetActive(false);
		// The hub 200, entered from 100 along +z (as 202 lies further on): the enemy squadron and the
		// frigate on the way in, the Gravitor beyond them (held and unharmed until it surrenders: the
		// flow then shows the friendly one in its place).
		m.sqEnemy = Squadron(m.loc2, new Vector3(0f, 0f, -1400f), "Ships/Fighter", 1, 1f);
		m.frigate = Spawner(m.loc2, "Frigate", new Vector3(0f, 0f, -900f), "Ships/Corvette");
		m.sqEnemy.transform.rotation = m.frigate.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		GameObject gravitor = Ship("Gravitor", hullType.Corvette, RadarType.corvette, 400, 20f, 40f);
		gravitor.GetComponent<Hull>().immune = true;
		gravitor.GetComponent<ShipEngine>().hold = true;
		m.gravitor = Spawner(m.loc2, "Gravitor", new Vector3(0f, 0f, 1500f), "Ships/Corvette");
		m.gravitorFriend = Ally(Spawner(m.loc2, "GravitorFriend", m.gravitor.transform.position, "Ships/Corvette"));
		m.gravitor.prefab = m.gravitorFriend.prefab = gravitor;
		m.gravitorFriend.gameObject.SetActive(false);
		m.shotSfx = Make.Add<AudioSource>("ShotSound", m.loc2);
		return go;
	}

	static GameObject Mission11()
	{
		GameObject go = new GameObject("Mission11");
		var m = go.AddComponent<Mission_11>();
		m.location = new[] { 102, 200, 201 };
		m.loc1 = Make.Obj("Loc1", go);
		m.loc2 = Make.Obj("Loc2", go);
		m.loc3 = Make.Obj("Loc3", go);
		m.start = StartPoint(m.loc1, Vector3.zero, Quaternion.identity);
		// The enforcer and the transporter go on with the player to 200: not in a location.
		m.enforcer = Ally(Spawner(go, "Enforcer", new Vector3(100f, 0f, 200f), "Ships/Corvette"));
		m.transporter = Ally(Spawner(go, "Transporter", new Vector3(-100f, 0f, 200f), "Ships/Transporter"));
		m.sFrigate = Spawner(m.loc1, "Frigate", new Vector3(0f, 0f, 600f), "Ships/Corvette");
		m.sFrigate.prefab = Frigate();
		m.sFrigate.gameObject.SetActive(false);
		m.transporterPosition = Point(m.loc2, "TransporterPosition", new Vector3(-100f, 0f, 100f));
		m.enforcerPosition = Point(m.loc2, "EnforcerPosition", new Vector3(100f, 0f, 100f));
		m.brotherhood = Point(m.loc3, "Brotherhood", new Vector3(0f, 0f, 1500f));
		Base(m.loc3, m.brotherhood.position, Quaternion.identity, true);
		return go;
	}

	/// <summary>
	/// The satellite hunt: the corvette goes with the player (not in a location) through the
	/// mission's portal in 101 to hub 200 (loc2: the satellites ahead of the arriving ship, the enemy
	/// gate that sends the squadron, and the asteroids that close it), then on along +z to 202.
	/// </summary>
	static GameObject Mission14()
	{
		GameObject go = new GameObject("Mission14");
		var m = go.AddComponent<Mission_14>();
		m.location = new[] { 101, 200, 202 };
		m.loc1 = Make.Obj("Loc1", go);
		m.loc2 = Make.Obj("Loc2", go);
		m.loc3 = Make.Obj("Loc3", go);
		m.start = StartPoint(m.loc1, Vector3.zero, Quaternion.identity);
		m.enemySquadron = new[] { Squadron(m.loc2, new Vector3(600f, 0f, 600f), "Ships/Fighter", 2, 1f) };
		m.enemySquadron[0].hold = true;
		m.satelites = new[] { Satellite(m.loc2, new Vector3(0f, 0f, 500f)), Satellite(m.loc2, new Vector3(200f, 0f, 500f)) };
		m.gateObject = Satellite(m.loc2, new Vector3(600f, 0f, 800f));
		m.gateObject.name = "Gate";
		m.gateObject.GetComponent<Hull>().type = hullType.Objective;
		m.gateObject.AddComponent<ScreenQuad>().enabled = false;
		m.asteroidBlocking = Make.Obj("AsteroidBlocking", m.loc2);
		m.beams = Objects(m.loc1, "Beam", 2);
		foreach (GameObject b in m.beams) b.AddComponent<Beam>();
		m.portal301 = MissionPortal(m.loc1, "Portal301", new Vector3(0f, 0f, 800f));
		m.guards = new[] { Spawner(m.loc1, "Guard", new Vector3(0f, 100f, 700f), "Ships/Fighter") };
		m.guardPath = Path(m.loc1, "GuardPath", new Vector3(-200f, 100f, 700f), new Vector3(200f, 100f, 700f));
		m.corvette = Ally(Spawner(go, "Corvette", new Vector3(0f, 0f, 100f), "Ships/Corvette"));
		m.shieldPrefab = Get("Drops/PowerCell");
		m.rocketPrefab = Get("Drops/Rockets");
		m.corvettePosition = Point(m.loc2, "CorvettePosition", new Vector3(0f, 0f, 300f));
		return go;
	}

	/// <summary>
	/// The first flight: the dock of location 101 faces -x, so the pilot's turn of a little more than
	/// 90 degrees to the right points the ship at the jump to 102 (+z on the map), where the generator
	/// lies ahead of the arriving ship. The checkpoint there faces 104, the squadron's location; the
	/// pieces of 104 lie on the line of the jump from 102, whose ship arrives 2000 back along it.
	/// </summary>
	static GameObject Mission15()
	{
		GameObject go = new GameObject("Mission15");
		var m = go.AddComponent<Mission_15>();
		m.location = new[] { 101, 102, 104 };
		m.loc1 = Make.Obj("Loc1", go);
		m.loc2 = Make.Obj("Loc2", go);
		m.loc3 = Make.Obj("Loc3", go);
		m.loc4 = Make.Obj("Loc4", go);
		Quaternion outOfDock = Quaternion.Euler(0f, -90f, 0f);
		m.start = StartPoint(m.loc1, Vector3.zero, outOfDock);
		Base(m.loc1, Vector3.zero, outOfDock, false);
		Vector3 to104 = new Vector3(1f, 0f, -1f).normalized;
		m.checkpoint = Point(go, "Checkpoint", new Vector3(0f, 0f, -500f));
		m.checkpoint.rotation = Quaternion.LookRotation(to104);
		m.generator = Satellite(m.loc2, new Vector3(0f, 0f, -1400f));
		m.generator.name = "Generator";
		m.squadron = Squadron(m.loc3, to104 * -1200f + new Vector3(0f, 100f, 0f), "Ships/Fighter", 2, 1f);
		m.transporter = Transporter();
		m.transporter.transform.parent = m.loc3.transform;
		m.transporter.transform.position = to104 * -1300f;
		m.corvetteDocked = Make.Obj("CorvetteDocked", m.loc3);
		// The corvette that leaves in the cutscene: it flies straight on (FlyForward), speeds up and jumps out.
		m.corvetteFly = Piece("CorvetteFly");
		m.corvetteFly.AddComponent<Rigidbody>().isKinematic = true;
		m.corvetteFly.AddComponent<FlyForward>();
		m.corvetteFly.AddComponent<ShipJumpOut>().jumpOutFXprefab = Get("Effects/JumpOut");
		m.corvetteFly.transform.parent = m.loc3.transform;
		m.corvetteFly.transform.position = to104 * -1300f + new Vector3(200f, 0f, 0f);
		m.corvetteFly.SetActive(false);
		m.escort = Spawner(m.loc3, "Escort", to104 * -1500f + new Vector3(-200f, 0f, 0f), "Ships/Destroyer");
		m.tPath = Path(m.loc3, "EscortPath", to104 * -1000f, to104 * 500f);
		return go;
	}

	static GameObject Mission16()
	{
		GameObject go = new GameObject("Mission16");
		var m = go.AddComponent<Mission_16>();
		m.location = new[] { 101 };
		m.loc1 = Make.Obj("Loc1", go);
		m.start = StartPoint(m.loc1, Vector3.zero, Quaternion.identity);
		Base(m.loc1, Vector3.zero, Quaternion.identity, false);
		// The cargo runs left of the line from the dock, where the three objectives lie.
		m.magazineA = Holder(m.loc1, "MagazineA", new Vector3(-900f, 0f, 300f));
		m.magazineB = Holder(m.loc1, "MagazineB", new Vector3(-600f, 0f, 700f));
		m.magazineC = Holder(m.loc1, "MagazineC", new Vector3(-300f, 0f, 1100f));
		m.sTransporterAB = Ally(Spawner(m.loc1, "TransporterAB", new Vector3(-850f, 0f, 300f), "Ships/Transporter"));
		m.sTransporterBC = Ally(Spawner(m.loc1, "TransporterBC", new Vector3(-550f, 0f, 700f), "Ships/Transporter"));
		m.pathAB = Path(m.loc1, "PathAB", new Vector3(-850f, 0f, 400f), new Vector3(-650f, 0f, 650f));
		m.pathBC = Path(m.loc1, "PathBC", new Vector3(-550f, 0f, 800f), new Vector3(-350f, 0f, 1050f));
		for (int i = 0; i < 3; i++) Satellite(m.loc1, new Vector3(0f, 0f, 300f + 300f * i));
		return go;
	}

	static GameObject Mission17()
	{
		GameObject go = new GameObject("Mission17");
		var m = go.AddComponent<Mission_17>();
		m.location = new[] { 101, 102 };
		m.loc1 = Make.Obj("Loc1", go);
		m.start = StartPoint(m.loc1, Vector3.zero, Quaternion.identity);
		m.holder = Holder(m.loc1, "Pods", new Vector3(0f, 0f, 500f));
		m.endHolder = Holder(m.loc1, "EndHolder", new Vector3(0f, 0f, -500f));
		m.cannons = new[] { Spawner(m.loc1, "Cannon", new Vector3(200f, 0f, 600f), "Ships/Fighter") };
		m.t1 = Ally(Spawner(m.loc1, "Transporter", new Vector3(0f, 0f, -300f), "Ships/Transporter"));
		m.tPath = Path(m.loc1, "TransporterPath", new Vector3(0f, 0f, 400f), new Vector3(0f, 0f, -400f));
		m.enemySquadron = Squadron(m.loc1, new Vector3(600f, 0f, 600f), "Ships/Fighter", 2, 2f);
		m.sqCorvette = Squadron(m.loc1, new Vector3(-600f, 0f, 600f), "Ships/Corvette", 1, 1f);
		m.frigate = Squadron(m.loc1, new Vector3(0f, 0f, 1500f), "Ships/Corvette", 1, 1f);
		foreach (Squadron s in new[] { m.enemySquadron, m.sqCorvette, m.frigate }) s.hold = true;
		m.supplyDrop = new[] { Get("Drops/Rockets"), Get("Drops/PowerCell") };
		return go;
	}

	/// <summary>
	/// The ambush: the transporter and the enforcer jump with the player from 101 to 102 (loc2: the
	/// transporter waits by the portal, the Gravitor and both squadrons of the ambush come from beyond
	/// it), whose portal leads to hub 200 (loc3), where the base takes the docking ship as in the
	/// tutorial.
	/// </summary>
	static GameObject Mission18()
	{
		GameObject go = new GameObject("Mission18");
		var m = go.AddComponent<Mission_18>();
		m.location = new[] { 101, 102, 200 };
		m.loc1 = Make.Obj("Loc1", go);
		m.loc2 = Make.Obj("Loc2", go);
		m.loc3 = Make.Obj("Loc3", go);
		m.start = StartPoint(m.loc1, Vector3.zero, Quaternion.identity);
		// The transporter and the enforcer go on with the player through the jumps: not in a location.
		m.transporter = Ally(Spawner(go, "Transporter", new Vector3(-100f, 0f, 200f), "Ships/Transporter"));
		m.enforcer = Ally(Spawner(go, "Enforcer", new Vector3(100f, 0f, 200f), "Ships/Corvette"));
		m.transporter.addObjective = m.enforcer.addObjective = true;
		m.transporter.objective = m.enforcer.objective = eQuadType.protect;
		m.tPos = Point(m.loc2, "TransporterPosition", new Vector3(-100f, 0f, 100f));
		m.eSquadron = new[] { Squadron(m.loc2, new Vector3(200f, 0f, 1500f), "Ships/Fighter", 2, 1f), Squadron(m.loc2, new Vector3(-200f, 0f, 1500f), "Ships/Fighter", 2, 1f) };
		foreach (Squadron s in m.eSquadron) s.hold = true;
		m.dropRockets = Get("Drops/Rockets");
		m.dropShield = Get("Drops/PowerCell");
		m.sGravitor = Spawner(m.loc2, "Gravitor", new Vector3(0f, 0f, 800f), "Ships/Corvette");
		m.enforcerPos = Point(m.loc2, "EnforcerPosition", new Vector3(100f, 0f, 100f));
		m.enforcerParkPos = Point(m.loc3, "EnforcerPark", new Vector3(100f, 0f, 300f));
		m.transporterEndPos = Point(m.loc3, "TransporterEnd", new Vector3(0f, 0f, 1000f));
		Base(m.loc3, new Vector3(0f, 0f, -1200f), Quaternion.Euler(0f, 180f, 0f), true);
		return go;
	}

	/// <summary>A scene test of a transporter passing the portal of location 102 (Mission_100).</summary>
	static GameObject Mission100()
	{
		GameObject go = new GameObject("Mission100");
		var m = go.AddComponent<Mission_100>();
		m.location = new[] { 102 };
		m.loc1 = Make.Obj("Loc1", go);
		m.start = StartPoint(m.loc1, new Vector3(0f, 0f, -600f), Quaternion.identity);
		GameObject ship = Transporter();
		ship.transform.parent = m.loc1.transform;
		ship.transform.position = new Vector3(0f, 0f, -400f);
		m.shipEngine = ship.GetComponent<ShipEngine>();
		m.shipEngine.hold = true;
		m.shipJumpOut = ship;
		m.transporter = ship;
		m.transporter2 = Make.Obj("Transporter2", m.loc1);
		m.firstCargo = ship.GetComponent<CargoHolder>();
		m.secondCargo = Holder(m.loc1, "SecondCargo", new Vector3(0f, 0f, 400f));
		return go;
	}

	/// <summary>The random battle over three locations of the first cluster (Mission_101).</summary>
	static GameObject Mission101()
	{
		GameObject go = new GameObject("Mission101");
		var m = go.AddComponent<Mission_101>();
		m.location = new[] { 101, 102, 103, 104, 105, 106 };
		m.start = StartPoint(go, Vector3.zero, Quaternion.identity);
		m.loc1 = Make.Obj("Loc1", go);
		m.loc2 = Make.Obj("Loc2", go);
		m.loc3 = Make.Obj("Loc3", go);
		m.squadron = new[] { Squadron(m.loc1, new Vector3(600f, 0f, 600f), "Ships/Fighter", 2, 1f), Squadron(m.loc2, new Vector3(600f, 0f, 600f), "Ships/Fighter", 2, 1f), Squadron(m.loc3, new Vector3(600f, 0f, 600f), "Ships/Fighter", 2, 1f) };
		return go;
	}

	/// <summary>The empty mission: the player at the start point of location 101.</summary>
	static GameObject Mission999()
	{
		GameObject go = new GameObject("Mission999");
		go.AddComponent<Mission_999>().start = StartPoint(go, Vector3.zero, Quaternion.identity);
		return go;
	}
}
