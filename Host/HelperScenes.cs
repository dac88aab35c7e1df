// The small scene scripts (asteroids, billboards, rotations, fades, pause and the like) that the
// menu and space scenes carry, and the prefabs that they load.
using UnityEngine;

static partial class Scenes
{
	/// <summary>
	/// The main menu's background: a space box around a ship that floats and turns (a swipe turns it
	/// too, and it keeps its pose until the menu comes back), lit by a spotlight; Escape quits.
	/// </summary>
	static void MenuHelpers(MainMenu menu, GameObject camera)
	{
		GameObject background = Make.Obj("MenuBackground");
		Make.Add<MeshRenderer>("SpaceBox", background).gameObject.AddComponent<ScaleSpaceBox>();
		GameObject hover = Make.Add<SlideUpDown>("Hover", background).gameObject;
		GameObject ship = Make.Add<MeshRenderer>("Ship", hover).gameObject;
		ship.AddComponent<MainMenuRotate>();
		ship.AddComponent<SaveTransformBetweenScenes>();
		Make.Add<RotateOnSwipe>("Swipe", camera).objectToRotate = ship.transform;
		Light spot = Make.Add<Light>("Spotlight", background);
		spot.transform.position = new Vector3(0f, 5f, -5f);
		spot.gameObject.AddComponent<LookAtTarget>().target = ship.transform;
		Make.Add<BackButton>("BackButton");
	}

	/// <summary>
	/// The space scene's surroundings: a far asteroid belt, an asteroid field, debris around the ship,
	/// a beacon, a ring course; the cockpit's HUD pieces; P pauses.
	/// </summary>
	static void SpaceHelpers(GameObject player)
	{
		var belt = Make.Add<AsteroidDystrybutor>("AsteroidBelt");
		belt.prefab = Prefabs.Get("Asteroids/Asteroid_2");
		belt.num = 60;
		GameObject field = Make.Add<MeshRenderer>("AsteroidField").gameObject;
		field.transform.position = new Vector3(1500f, 0f, 0f);
		field.transform.localScale = new Vector3(600f, 300f, 600f);
		field.AddComponent<AsteroidField>();
		Make.Add<DebrisManager>("DebrisManager");
		GameObject speed = Make.Add<Pause>("GameSpeed").gameObject;
		speed.AddComponent<ChangeGameSpeed>();
		Beacon();
		Rings();

		GameObject hud = Make.Obj("HUD", player.GetComponent<Player>().shipPivot.gameObject);
		Make.Add<MeshRenderer>("Horizon", hud).gameObject.AddComponent<ArtificialHorizon>();
		Make.Add<MeshRenderer>("Ring", hud).gameObject.AddComponent<RotateHUD>();
		Make.Text("FPS", hud).gameObject.AddComponent<FPS_counter>();
		var message = Make.Add<ShipControlMessage>("ControlMessage", hud);
		message.shipControl = player.GetComponent<ShipControl>();
		message.activeShow = Make.Add<MeshRenderer>("Steering", message.gameObject).gameObject;
		message.inactiveShow = Make.Add<MeshRenderer>("LookForward", message.gameObject).gameObject;
	}

	/// <summary>A beacon: its detail shows near the player only, its dish turns, its lamp faces the player, its flare the camera.</summary>
	static void Beacon()
	{
		GameObject beacon = Make.Obj("Beacon");
		beacon.transform.position = new Vector3(300f, 50f, 300f);
		var lod = beacon.AddComponent<LOD>();
		lod.hiRes = new[] { Make.Add<MeshRenderer>("HiRes", beacon).gameObject };
		lod.loRes = new[] { Make.Add<MeshRenderer>("LoRes", beacon).gameObject };
		var dish = Make.Add<RotateObject>("Dish", lod.hiRes[0]);
		dish.gameObject.AddComponent<MeshRenderer>();
		dish.rotateAxis = Vector3.up;
		dish.rotateSpeed = 30f;
		var lamp = Make.Add<FaceObject>("Lamp", beacon);
		lamp.player = true;
		Make.Add<MeshRenderer>("Beam", lamp.gameObject).gameObject.AddComponent<ScrollUV>();
		Light light = Make.Add<Light>("Light", lamp.gameObject);
		light.enabled = false;
		light.gameObject.AddComponent<EnableLightOnStart>();
		GameObject flare = Make.Add<MeshRenderer>("Flare", beacon).gameObject;
		flare.AddComponent<FaceCamera>();
		flare.AddComponent<ChangeRenderQueue>().deltaChange = 1;
		flare.AddComponent<HideInDistanceFromObject>();
	}

	/// <summary>A course of eight rings around a guide disc that only the editor shows; far away, the rings hide.</summary>
	static void Rings()
	{
		GameObject rings = Make.Obj("Rings");
		rings.transform.position = new Vector3(0f, 0f, -1500f);
		rings.AddComponent<MeshRenderer>();
		rings.AddComponent<HideMeshOnStart>();
		var place = rings.AddComponent<Tools_PlaceOnRing>();
		place.angle = 45f;
		place.radius = 150f;
		var fade = rings.AddComponent<LODFade>();
		fade.distance = 1000f;
		fade.objectToHide = new GameObject[8];
		for (int i = 0; i < 8; i++) fade.objectToHide[i] = Make.Add<SpaceRing>("Ring" + i, rings).gameObject;
	}
}

static partial class Prefabs
{
	/// <summary>The asteroids (their material chosen by their size), the debris (billboards) and the rings' particles.</summary>
	public static void RegisterHelpers()
	{
		for (int i = 1; i <= 8; i++)
		{
			string name = "Asteroid_" + i;
			Add("Asteroids/" + name, () => Asteroid(name));
		}
		Add("Debris", () =>
		{
			GameObject go = Piece("Debris");
			go.AddComponent<Billboard>();
			return go;
		});
		Add("Ring Particle System", () => new GameObject("Ring Particle System").AddComponent<ParticleSystem>().gameObject);
	}

	static GameObject Asteroid(string name)
	{
		GameObject go = Piece(name);
		go.AddComponent<MaterialFromScale>().mat = new[] { new Material("Asteroid_Tiny"), new Material("Asteroid_Small"),
			new Material("Asteroid_Medium"), new Material("Asteroid_Large"), new Material("Asteroid_Huge") };
		return go;
	}
}
