// The space prefabs: effects, missiles, the hyperjump's gates and tunnel, ship engines, cargo
// containers, objective markers and the AI ships that squadrons and spawners bring in.
using UnityEngine;

static partial class Prefabs
{
	static void RegisterSpace()
	{
		Add("Effects/Expl_Fighter", () => Effect("Expl_Fighter", eFXType.explFighter));
		Add("Effects/Expl_Missile", () => Effect("Expl_Missile", eFXType.explMissile));
		Add("Effects/Expl_Rocket", () => Effect("Expl_Rocket", eFXType.explRocket));
		Add("Effects/Expl_RocketLong", () => Effect("Expl_RocketLong", eFXType.explRocketLong));
		Add("Effects/Expl_Player", () => Piece("Expl_Player"));
		Add("Effects/PortalTunnel", () => Piece("PortalTunnel"));
		Add("Effects/JumpOut", () => Piece("JumpOut"));
		Add("Ships/Engines/Engine_1", () => Piece("Engine_1"));
		for (int i = 1; i <= 5; i++)
		{
			int type = i;
			Add("Ships/Transporter/Cargo_" + type, () => CargoContainer(type));
		}
		Add("QuadPrefab", () => Piece("QuadPrefab"));
		foreach (string quad in new[] { "Quad_Objective", "Quad_Destroy", "Quad_Protect" })
		{
			string name = quad;
			Add(name, () => new Material(name));
		}

		Add("Missiles/Plasma", () => Missile("Plasma", eMissileType.pBlue, 300f, 20f));
		Add("Missiles/Laser", () => Missile("Laser", eMissileType.pRed, 400f, 30f));
		Add("Missiles/Rocket", () => Missile("Rocket", eMissileType.pRocket, 150f, 100f));
		Add("Missiles/Green", () => Missile("Green", eMissileType.green, 200f, 10f));

		Add("Navigation/Gate", () => Gate("Gate"));
		Add("Navigation/LongRangeGate", () => Gate("LongRangeGate"));
		Add("Navigation/WarpTunnel", () =>
		{
			// Saved hidden: each jump shows it again, and its sound plays a moment after (TimedAudioPlay).
			GameObject tunnel = Hidden(Piece("WarpTunnel"));
			tunnel.AddComponent<AudioSource>();
			tunnel.AddComponent<TimedAudioPlay>();
			return tunnel;
		});

		Add("Ships/Fighter", () => Ship("Fighter", hullType.Fighter, RadarType.fighter, 50, 40f, 10f));
		Add("Ships/Corvette", () => Ship("Corvette", hullType.Corvette, RadarType.corvette, 400, 20f, 40f));
		Add("Ships/Transporter", () => Transporter());
		Add("Ships/Destroyer", () => Destroyer());
	}

	/// <summary>A blank piece of art: an object with a renderer.</summary>
	static GameObject Piece(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	/// <summary>A prefab saved inactive: its copies start hidden until the script shows them.</summary>
	static GameObject Hidden(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static GameObject Effect(string name, eFXType type)
	{
		GameObject go = Piece(name);
		go.AddComponent<AudioSource>();
		var effect = go.AddComponent<FX_Effect>();
		effect.type = type;
		effect.particle = new ParticleSystem[0];
		return go;
	}

	/// <summary>A missile: a trigger that moves itself, with its kinematic body, as the engine's projectiles are made.</summary>
	static GameObject Missile(string name, eMissileType type, float speed, float damage)
	{
		GameObject go = Piece(name);
		go.AddComponent<Collider>().isTrigger = true;
		go.AddComponent<Rigidbody>().isKinematic = true;
		var missile = go.AddComponent<Missile>();
		missile.type = type;
		missile.speed = speed;
		missile.damage = damage;
		missile.expl = Get(type == eMissileType.pRocket ? "Effects/Expl_Rocket" : "Effects/Expl_Missile");
		missile.explLong = type == eMissileType.pRocket ? Get("Effects/Expl_RocketLong") : null;
		return go;
	}

	static GameObject Gate(string name)
	{
		GameObject go = Piece(name);
		go.AddComponent<Gate>();
		return go;
	}

	static GameObject CargoContainer(int type)
	{
		GameObject go = Piece("Cargo_" + type);
		go.tag = "Cargo";
		var mesh = new Mesh { name = "Cargo_" + type, bounds = new Bounds(Vector3.zero, new Vector3(6f, 6f, 10f + type)) };
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshCollider>().sharedMesh = mesh;
		go.AddComponent<Cargo>().type = type;
		return go;
	}

	/// <summary>
	/// An AI ship of the enemy party (a spawner or a mission may change it): hull, engine with its
	/// front point and one engine mount, AI and a cannon whose barrel lies
	/// clear of the hull's box however the ship turns. Its mesh collider's bounds are its size.
	/// </summary>
	static GameObject Ship(string name, hullType type, RadarType radar, int hp, float speed, float size)
	{
		GameObject go = Piece(name);
		go.layer = 9;
		go.AddComponent<Rigidbody>().useGravity = false;
		go.AddComponent<MeshCollider>().sharedMesh = new Mesh { name = name, bounds = new Bounds(Vector3.zero, Vector3.one * size) };
		go.AddComponent<Party>().party = eParty.enemy;
		var hull = go.AddComponent<Hull>();
		hull.type = type;
		hull.radarType = radar;
		hull.addToRadar = true;
		hull.maxHP = hp;
		hull.voice = type == hullType.Fighter ? eVoiceHull.Fighter_Destroyed : eVoiceHull.Enemy_Destroyed;
		hull.expl = Get("Effects/Expl_Fighter");
		var engine = go.AddComponent<ShipEngine>();
		engine.speed = speed;
		engine.frontCollidePoint = Make.Obj("Front", go).transform;
		engine.frontCollidePoint.localPosition = new Vector3(0f, 0f, size / 2f);
		engine.engine = new[] { Make.Obj("EngineMount", go).transform };
		engine.engineSFX = Make.Add<AudioSource>("EngineSound", go);
		go.AddComponent<ShipInstruments>();
		go.AddComponent<CollisionSound>().soundObject = Make.Add<AudioSource>("CollisionSound", go);
		var ai = go.AddComponent<ShipAI>();
		var cannon = Make.Add<Cannon>("Cannon", go);
		cannon.missile = Get("Missiles/Green");
		cannon.barrel = new[] { Make.Obj("Barrel", cannon.gameObject).transform };
		cannon.barrel[0].localPosition = new Vector3(0f, 0f, size);
		cannon.accuracy = 0.9f;
		cannon.myShip = go.GetComponent<Rigidbody>();
		ai.cannon = cannon;
		go.AddComponent<ShipJumpOut>().jumpOutFXprefab = Get("Effects/JumpOut");
		return go;
	}

	/// <summary>
	/// A destroyer: an AI ship with three turrets on its back, which BigShipCannonsManager makes from
	/// the main turret and its "cannonPos" placeholders. They stand clear of the hull's box however
	/// the ship turns.
	/// </summary>
	static GameObject Destroyer()
	{
		GameObject go = Ship("Destroyer", hullType.Destroyer, RadarType.destroyer, 2000, 10f, 120f);
		var turrets = Make.Add<BigShipCannonsManager>("Turrets", go);
		turrets.mainCannon = Turret(turrets.gameObject);
		turrets.mainCannon.transform.localPosition = new Vector3(0f, 110f, 0f);
		foreach (float z in new[] { -40f, 40f }) Make.Obj("cannonPos", turrets.gameObject).transform.localPosition = new Vector3(0f, 110f, z);
		return go;
	}

	/// <summary>
	/// A big ship's turret: its mount turns on its base and its barrel rises (CannonAI), the cannon at
	/// the barrel's end, the barrel's pivot above the turret's box so that its shots leave clear of it.
	/// A target of its own, one of the ship's cannons that Mission_9 marks (its ScreenQuad, off until
	/// then). It has its own Party: its copies wake before they are placed on the ship.
	/// </summary>
	static GameObject Turret(GameObject parent)
	{
		GameObject go = Make.Obj("Turret", parent);
		go.layer = 9;
		go.AddComponent<Party>().party = eParty.enemy;
		go.AddComponent<MeshCollider>().sharedMesh = new Mesh { name = "Turret", bounds = new Bounds(Vector3.zero, Vector3.one * 8f) };
		var hull = go.AddComponent<Hull>();
		hull.type = hullType.Turret;
		hull.maxHP = 200;
		hull.expl = Get("Effects/Expl_Fighter");
		var quad = go.AddComponent<ScreenQuad>();
		quad.turret = true;
		quad.enabled = false;
		var ai = go.AddComponent<CannonAI>();
		ai.pTurret = Make.Obj("Mount", go).transform;
		ai.pBarrel = Make.Obj("Barrel", ai.pTurret.gameObject).transform;
		var cannon = ai.pBarrel.gameObject.AddComponent<Cannon>();
		cannon.missile = Get("Missiles/Green");
		cannon.barrel = new[] { Make.Obj("Muzzle", ai.pBarrel.gameObject).transform };
		cannon.barrel[0].localPosition = new Vector3(0f, 0f, 6f);
		ai.pBarrel.localPosition = new Vector3(0f, 5f, 0f);
		return go;
	}

	/// <summary>A frigate: a corvette whose engines (ShowHideEngines) a mission hides and shows.</summary>
	static GameObject Frigate()
	{
		GameObject go = Ship("Frigate", hullType.Corvette, RadarType.corvette, 400, 20f, 40f);
		go.AddComponent<ShowHideEngines>().engines = Make.Add<MeshRenderer>("Engines", go).gameObject;
		return go;
	}

	/// <summary>A transporter with its cargo holder; it keeps to its orders and hunts no one.</summary>
	static GameObject Transporter()
	{
		GameObject go = Ship("Transporter", hullType.Transporter, RadarType.transporter, 600, 15f, 30f);
		go.GetComponent<ShipAI>().findTargets = false;
		go.AddComponent<CargoHolder>();
		return go;
	}
}
