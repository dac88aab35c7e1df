/*
 * Builds small scenes from plain GameObjects and checks each helper script by advancing engine
 * frames or seconds, then reading transforms, renderers, materials and Time. Several helpers keep
 * static state (saved poses, the fade singleton, the console instance, loader flags), which the
 * constructor resets directly or by reflection before each test. Objects whose fields must be set
 * before they wake are created inactive and activated afterwards. All, Press, Faces and DrawnAlpha
 * are the shared probes for finding components, tapping a key, testing facing and reading the GUI
 * overlay's alpha.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The small scene scripts (job 23): the main menu's background as Host/HelperScenes.cs builds it,
/// and the rules of the space scene's helpers (asteroids, debris, rotations, facing, rings, LOD,
/// pause, back key, timed removals, fades, loaders).
/// </summary>
public class SceneHelperTests : EngineTest
{
	public SceneHelperTests()
	{
		// Private statics are reached by reflection; left alone, a pose saved or a fade started in
		// one test would carry into the next.
		typeof(SaveTransformBetweenScenes).GetField("savedPositions", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Dictionary<string, SavedPos>());
		typeof(FadeInOut).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		ShipConsole.instance = null;
		Player.useJoystick = false;
		JPG_Load_to_material.loading = JPG_load_to_object.loading = false;
	}

	/// <summary>An object that wakes only once it is activated (after its fields are set), as a loaded scene does.</summary>

	static List<T> All<T>() where T : Component { return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToList(); }

	static void Press(KeyCode key)
	{
		// The key is held for one frame and released for one, so the script sees a single press
		// and the next press starts clean.
		Engine.SetKey(key, true);
		Engine.Frames(1);
		Engine.SetKey(key, false);
		Engine.Frames(1);
	}

	/// <summary>
	/// A dot product above 0.999 allows about 2.6 degrees between forward and the direction to the
	/// point.
	/// </summary>
	static bool Faces(Transform t, Vector3 point) { return Vector3.Dot(t.forward, (point - t.position).normalized) > 0.999f; }

	/// <summary>The main menu's background as Host's MenuHelpers builds it.</summary>
	static void MenuBackground()
	{
		GameObject background = Obj("MenuBackground");
		Rendered("SpaceBox", background).AddComponent<ScaleSpaceBox>();
		GameObject hover = Obj("Hover", background);
		hover.AddComponent<SlideUpDown>();
		GameObject ship = Rendered("Ship", hover);
		ship.AddComponent<MainMenuRotate>();
		ship.AddComponent<SaveTransformBetweenScenes>();
		GameObject spot = Obj("Spotlight", background);
		spot.AddComponent<Light>();
		spot.transform.position = new Vector3(0f, 5f, -5f);
		spot.AddComponent<LookAtTarget>().target = ship.transform;
	}

	[Fact]
	public void TheMenuShipTurnsFloatsAndKeepsItsPoseWhenTheMenuComesBack()
	{
		Engine.sceneNames = new[] { "mainmenu" };
		// The background is rebuilt every time a scene loads, as the scene itself would provide
		// it.
		SceneManager.sceneLoaded += (scene, mode) => MenuBackground();
		Engine.LoadFirstScene("mainmenu");
		Engine.Run(2f);
		Assert.Empty(Engine.errors);
		Assert.Equal(Vector3.one * 100f, GameObject.Find("SpaceBox").transform.localScale);
		Transform ship = GameObject.Find("MenuBackground/Hover/Ship").transform;
		Transform spot = GameObject.Find("Spotlight").transform;
		Assert.True(Vector3.Dot(spot.forward, (ship.position - spot.position).normalized) > 0.95f);
		Assert.InRange(ship.position.y, -1f, 1f);
		Quaternion turned = ship.localRotation;
		// Two seconds of MainMenuRotate leave the ship 30 to 60 degrees off its start pose.
		Assert.InRange(Quaternion.Angle(turned, Quaternion.identity), 30f, 60f);

		// Reloading makes new objects, and SaveTransformBetweenScenes must restore the turned pose
		// on the new ship to within a degree.
		SceneManager.LoadScene("mainmenu");
		Engine.Frames(2);
		Transform again = GameObject.Find("MenuBackground/Hover/Ship").transform;
		Assert.NotSame(ship, again);
		Assert.InRange(Quaternion.Angle(turned, again.localRotation), 0f, 1f);
	}

	static void RegisterAsteroids()
	{
		// Eight prefabs, each carrying five materials named 0 to 4 for MaterialFromScale to pick
		// from.
		for (int i = 1; i <= 8; i++)
		{
			string name = "Asteroid_" + i;
			Engine.AddResource("Asteroids/" + name, () =>
			{
				GameObject go = Rendered(name);
				go.AddComponent<MaterialFromScale>().mat = new[] { new Material("0"), new Material("1"), new Material("2"), new Material("3"), new Material("4") };
				return go;
			});
		}
	}

	/// <summary>
	/// The material a rock's scale should select; for example, 20 is at least 16 and below 28, so
	/// "2".
	/// </summary>
	static string MaterialForScale(float scale) { return scale < 8 ? "0" : scale < 16 ? "1" : scale < 28 ? "2" : scale < 40 ? "3" : "4"; }

	[Fact]
	public void AsteroidsFillTheFieldsBoxAndTheBeltsShellWithTheMaterialOfTheirSize()
	{
		RegisterAsteroids();
		GameObject field = Rendered("AsteroidField", null, false);
		field.transform.position = new Vector3(1500f, 0f, 0f);
		field.transform.localScale = new Vector3(600f, 300f, 600f);
		// Added before activation so AsteroidField wakes with its box's position and scale already
		// set.
		field.AddComponent<AsteroidField>();
		field.SetActive(true);
		var belt = Obj("AsteroidBelt").AddComponent<AsteroidDystrybutor>();
		belt.prefab = Resources.Load("Asteroids/Asteroid_2") as GameObject;
		belt.num = 60;
		Engine.Frames(3);

		// The field hides its own box's renderer.
		Assert.False(field.GetComponent<Renderer>().enabled);
		// Field rocks are roots, while the belt parents its rocks, so the parent test separates
		// the two.
		var rocks = All<MaterialFromScale>().Where(r => r.transform.parent == null).ToList();
		Assert.Equal(50, rocks.Count);
		Assert.InRange(rocks.Count(r => r.name == "Asteroid_1(Clone)"), 0, 1);
		foreach (MaterialFromScale rock in rocks)
		{
			Vector3 offset = rock.transform.position - field.transform.position;
			// Each rock lies within the box's half extents: 300, 150 and 300 from its centre at x
			// 1500.
			Assert.True(Mathf.Abs(offset.x) <= 300f && Mathf.Abs(offset.y) <= 150f && Mathf.Abs(offset.z) <= 300f);
			Assert.InRange(rock.transform.localScale.x, 10f, 49f);
			Assert.Equal(MaterialForScale(rock.transform.localScale.x), rock.GetComponent<Renderer>().sharedMaterial.name);
		}
		Assert.Equal(60, belt.transform.childCount);
		foreach (Transform rock in belt.transform)
		{
			// The belt lies between radius 3500 and 5000 around the origin, with a unit of slack
			// each way, and all its rocks use material 4.
			Assert.InRange(rock.position.magnitude, 3499f, 5001f);
			Assert.Equal("4", rock.GetComponent<Renderer>().material.name);
		}
	}

	[Fact]
	public void DebrisLeftBehindIsMovedAheadOfTheShipAndFacesThePlayer()
	{
		Engine.AddResource("Debris", () =>
		{
			GameObject go = Rendered("Debris");
			go.AddComponent<Billboard>();
			return go;
		});
		GameObject player = Obj("Player");
		Transform pivot = Obj("shipPivot", player).transform;
		// The manager creates its 30 pieces as soon as it is added, before any frame runs.
		Obj("DebrisManager").AddComponent<DebrisManager>();
		var pieces = All<Billboard>();
		Assert.Equal(30, pieces.Count);

		player.transform.position = new Vector3(0f, 0f, 1000f);
		// After the player moves 1000 ahead and 31 frames pass, every piece lies within 100 of the
		// point 50 ahead of shipPivot.
		Engine.Frames(31);
		foreach (Billboard piece in pieces)
		{
			Assert.InRange((pivot.position + pivot.forward * 50f - piece.transform.position).magnitude, 0f, 100f);
			Assert.True(Faces(piece.transform, player.transform.position));
			// Each piece shows one quarter of its texture: the offsets are 0 or 0.5 on both axes.
			Vector2 quadrant = piece.GetComponent<Renderer>().material.mainTextureOffset;
			Assert.Contains(quadrant.x, new[] { 0f, 0.5f });
			Assert.Contains(quadrant.y, new[] { 0f, 0.5f });
		}
	}

	[Fact]
	public void RotatorsTurnAtTheirSpeedTheHorizonStaysLevelAndASwipeTurnsTheModel()
	{
		var dish = Obj("Dish").AddComponent<RotateObject>();
		// The axis has length 2, but the dish turns 30 degrees per second, 60 in two seconds, so
		// only the axis direction counts.
		dish.rotateAxis = new Vector3(0f, 2f, 0f);
		dish.rotateSpeed = 30f;
		var menuShip = Obj("Ship").AddComponent<MainMenuRotate>();
		// With the X and Z speeds zeroed, the menu ship turns only about y, 40 degrees in two
		// seconds.
		menuShip.speedX = menuShip.speedZ = 0f;
		var ring = Obj("Ring").AddComponent<RotateHUD>();
		ring.speedMin = ring.speedMax = 45.5f;
		ring.axis = Vector3.forward;
		GameObject pivot = Obj("Pivot");
		pivot.transform.rotation = Quaternion.Euler(20f, 40f, 10f);
		// The horizon sits under a tilted pivot, yet it must end level in world space.
		var horizon = Obj("Horizon", pivot).AddComponent<ArtificialHorizon>();
		var swipe = Obj("Swipe").AddComponent<RotateOnSwipe>();
		swipe.objectToRotate = Obj("Model").transform;

		Engine.Run(2f);
		Assert.InRange(Quaternion.Angle(dish.transform.rotation, Quaternion.Euler(0f, 60f, 0f)), 0f, 0.1f);
		Assert.InRange(Quaternion.Angle(menuShip.transform.rotation, Quaternion.Euler(0f, 40f, 0f)), 0f, 0.1f);
		Assert.InRange(Quaternion.Angle(ring.transform.rotation, Quaternion.Euler(0f, 0f, 90f)), 0f, 0.1f);
		Assert.InRange(Quaternion.Angle(horizon.transform.rotation, Quaternion.identity), 0f, 0.01f);
		// Without a touch, the swipe target does not turn.
		Assert.Equal(Quaternion.identity, swipe.objectToRotate.rotation);

		// A touch with delta (100, 0) over ten frames turns the model -20 degrees about y.
		Engine.SetTouches(new Touch { fingerId = 0, deltaPosition = new Vector2(100f, 0f) });
		Engine.Frames(10);
		Assert.InRange(Quaternion.Angle(swipe.objectToRotate.rotation, Quaternion.Euler(0f, -20f, 0f)), 0f, 0.1f);

		// A shield's twist swings between its limits: up near 10, back near 0 and up again.
		var shield = Rendered("Shield").AddComponent<ShieldRotator>();
		shield.twistMax = 10;
		shield.twistSpeed = 2f;
		float Twist() => shield.GetComponent<Renderer>().material.GetFloat("_Twist");
		Engine.Run(1f);
		Assert.InRange(Twist(), 8f, 10f);
		Engine.Run(1.2f);
		Assert.InRange(Twist(), 0f, 1.5f);
		Engine.Run(1f);
		Assert.InRange(Twist(), 5f, 10f);
	}

	[Fact]
	public void LampsAndFlaresFollowTheirTargetsWhileASpotlightAimsOnlyOnce()
	{
		GameObject player = Obj("Player");
		player.transform.position = new Vector3(100f, 0f, 0f);
		// Set so the lamp's player option has an object to face.
		Player.gameObj = player;
		var camera = Obj("Camera").AddComponent<Camera>();
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 0f, -10f);
		Transform lamp = Obj("Lamp", null, false).transform;
		lamp.gameObject.AddComponent<FaceObject>().player = true;
		// Activated after the player flag is set, so FaceObject wakes with it.
		lamp.gameObject.SetActive(true);
		Transform flare = Obj("Flare").transform;
		flare.position = new Vector3(0f, 10f, 20f);
		flare.gameObject.AddComponent<FaceCamera>();
		Transform spot = Obj("Spotlight").transform;
		spot.gameObject.AddComponent<LookAtTarget>().target = player.transform;
		Engine.Frames(1);
		Assert.True(Faces(lamp, player.transform.position));
		Assert.True(Faces(spot, player.transform.position));
		// The flare's forward points from the camera to it, the reverse of looking at the camera.
		Assert.True(Vector3.Dot(flare.forward, (flare.position - camera.transform.position).normalized) > 0.999f);

		player.transform.position = new Vector3(0f, 100f, 0f);
		camera.transform.position = new Vector3(50f, 0f, 0f);
		Engine.Frames(1);
		Assert.True(Faces(lamp, player.transform.position));
		// The spotlight no longer faces the moved player because it aims once, while the lamp and
		// the flare follow every frame.
		Assert.False(Faces(spot, player.transform.position));
		Assert.True(Vector3.Dot(flare.forward, (flare.position - camera.transform.position).normalized) > 0.999f);
	}

	[Fact]
	public void RingsArePlacedRoundTheCentreFacingItEachWithAnUprightParticleRing()
	{
		Engine.AddResource("Ring Particle System", () => Obj("Ring Particle System").AddComponent<ParticleSystem>().gameObject);
		GameObject rings = Obj("Rings");
		rings.transform.position = new Vector3(0f, 0f, -1500f);
		var place = rings.AddComponent<Tools_PlaceOnRing>();
		// Four children at 90-degree steps on radius 2 land at (0,0,2), (2,0,0), (0,0,-2) and
		// (-2,0,0) around the Rings object.
		place.angle = 90f;
		place.radius = 2f;
		for (int i = 0; i < 4; i++) Obj("Ring" + i, rings).AddComponent<SpaceRing>();
		Engine.Frames(1);

		Vector3[] expected = { new Vector3(0f, 0f, 2f), new Vector3(2f, 0f, 0f), new Vector3(0f, 0f, -2f), new Vector3(-2f, 0f, 0f) };
		for (int i = 0; i < 4; i++)
		{
			Transform ring = rings.transform.GetChild(i);
			Assert.InRange((ring.localPosition - expected[i]).magnitude, 0f, 1e-4f);
			Assert.True(Faces(ring, rings.transform.position));
			Transform particles = ring.GetChild(0);
			Assert.NotNull(particles.GetComponent<ParticleSystem>());
			// Each SpaceRing adds a particle ring as its first child, turned 90 degrees about x.
			Assert.InRange(Quaternion.Angle(particles.localRotation, Quaternion.Euler(90f, 0f, 0f)), 0f, 0.01f);
		}

		// On the next frame, reverseY turns the rings to face away from the centre.
		place.reverseY = true;
		Engine.Frames(1);
		Transform first = rings.transform.GetChild(0);
		Assert.True(Vector3.Dot(first.forward, (first.position - rings.transform.position).normalized) > 0.999f);
	}

	[Fact]
	public void DetailSwapsAndFarPiecesHideByTheDistanceToThePlayer()
	{
		// The player stays inactive; the test only moves its transform.
		Player.instance = Obj("Player", null, false).AddComponent<Player>();
		GameObject beacon = Obj("Beacon", null, false);
		beacon.transform.position = new Vector3(300f, 50f, 300f);
		var lod = beacon.AddComponent<LOD>();
		lod.hiRes = new[] { Obj("HiRes", beacon) };
		lod.loRes = new[] { Obj("LoRes", beacon) };
		var fade = beacon.AddComponent<LODFade>();
		fade.distance = 1000f;
		fade.objectToHide = new[] { Obj("Rings", beacon) };
		beacon.SetActive(true);
		// The beacon is about 427 units from the origin (√(300² + 50² + 300²)), inside fade
		// distance 1000, so high detail and the rings show.
		Engine.Run(1.1f);
		Assert.True(lod.hiRes[0].activeSelf);
		Assert.False(lod.loRes[0].activeSelf);
		Assert.True(fade.objectToHide[0].activeSelf);

		// From (3000, 0, 0) the beacon is about 2717 away, past 1000, so low detail shows and the
		// rings hide.
		Player.instance.transform.position = new Vector3(3000f, 0f, 0f);
		Engine.Run(0.6f);
		Assert.False(lod.hiRes[0].activeSelf);
		Assert.True(lod.loRes[0].activeSelf);
		Assert.False(fade.objectToHide[0].activeSelf);

		Player.instance.transform.position = Vector3.zero;
		Engine.Run(0.6f);
		Assert.True(lod.hiRes[0].activeSelf);
		Assert.False(lod.loRes[0].activeSelf);
		Assert.True(fade.objectToHide[0].activeSelf);
	}

	[Fact]
	public void PStopsAndRestartsTimeAndTheGameSpeedMessagesDoTheSame()
	{
		GameObject speed = Obj("GameSpeed");
		speed.AddComponent<Pause>();
		speed.AddComponent<ChangeGameSpeed>();
		Press(KeyCode.P);
		// P stops time with timeScale 0, and Time.time does not advance over the ten frames that
		// follow.
		Assert.Equal(0f, Time.timeScale);
		float stopped = Time.time;
		Engine.Frames(10);
		Assert.Equal(stopped, Time.time);
		Press(KeyCode.P);
		Assert.Equal(1f, Time.timeScale);

		// The PauseGame and UnpauseGame messages make the same switch, each within a frame.
		speed.SendMessage("PauseGame");
		Engine.Frames(1);
		Assert.Equal(0f, Time.timeScale);
		speed.SendMessage("UnpauseGame");
		Engine.Frames(1);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void EscapeLoadsTheBackButtonsSceneOrQuits()
	{
		Engine.sceneNames = new[] { "mainmenu", "StartGame" };
		// levelToLoad 1 is index 1 of sceneNames, StartGame.
		Obj("BackButton").AddComponent<BackButton>().levelToLoad = 1;
		Engine.SetKey(KeyCode.Escape, true);
		Engine.Frames(1);
		Assert.Equal("StartGame", SceneManager.GetActiveScene().name);
		Assert.False(Engine.quitRequested);

		// The next scene's back button waits for a new press: the key still held does nothing.
		Obj("BackButton").AddComponent<BackButton>();
		Engine.Frames(2);
		Assert.False(Engine.quitRequested);
		Engine.SetKey(KeyCode.Escape, false);
		Engine.Frames(1);
		Engine.SetKey(KeyCode.Escape, true);
		Engine.Frames(1);
		// This second button, its levelToLoad left at its default, asks to quit on the fresh
		// press.
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void TimedRemovalsHappenAfterTheirTime()
	{
		var spark = Obj("Spark").AddComponent<RemoveTimed>();
		// The spark is removed after half a second: still there at 0.4, gone by 0.6.
		spark.time = 0.5f;
		GameObject location = Obj("Location");
		GameObject marker = Obj("Marker", location);
		marker.transform.position = new Vector3(10f, 0f, 0f);
		// After 0.3 seconds the marker moves its parent to its own world position (10, 0, 0), and
		// the marker is gone; at 0.2 nothing has moved yet.
		marker.AddComponent<ChangeParentPosition>().delay = 0.3f;
		GameObject guide = Obj("Guide");
		guide.AddComponent<DestroyOnStart>();
		Engine.Frames(1);
		// DestroyOnStart removes its object within the first frame, and a destroyed Unity object
		// compares false.
		Assert.False(guide);

		Engine.Run(0.2f);
		Assert.Equal(Vector3.zero, location.transform.position);
		Engine.Run(0.2f);
		Assert.Equal(new Vector3(10f, 0f, 0f), location.transform.position);
		Assert.False(marker);
		Assert.True(spark);
		Engine.Run(0.2f);
		Assert.False(spark);
	}

	[Fact]
	public void MeshesLightsAndEnginesShowOrHideAsTheirScriptsSay()
	{
		var guide = Rendered("Guide").GetComponent<Renderer>();
		guide.gameObject.AddComponent<HideMeshOnStart>();
		// HideMeshOnStart hides the mesh as soon as it is added, without a frame.
		Assert.False(guide.enabled);

		var flare = Rendered("Flare", null, false).GetComponent<Renderer>();
		flare.enabled = false;
		flare.gameObject.AddComponent<HideInDistanceFromObject>();
		flare.gameObject.SetActive(true);
		// The first activation turns the flare's renderer on. After it is turned off again, a
		// second activation leaves it off.
		Assert.True(flare.enabled);
		flare.enabled = false;
		flare.gameObject.SetActive(false);
		flare.gameObject.SetActive(true);
		Assert.False(flare.enabled);

		var light = Obj("Light").AddComponent<Light>();
		light.enabled = false;
		light.gameObject.AddComponent<EnableLightOnStart>();
		Engine.Frames(1);
		// The light comes on at Start, one frame after the component is added.
		Assert.True(light.enabled);

		// Mission 11's frigate stops and starts its engines by message.
		GameObject frigate = Obj("Frigate");
		var showHide = frigate.AddComponent<ShowHideEngines>();
		showHide.engines = Obj("Engines", frigate);
		frigate.SendMessage("HideEngines");
		Assert.False(showHide.engines.activeSelf);
		frigate.SendMessage("ShowEngines");
		Assert.True(showHide.engines.activeSelf);

		// Hidden on the builds listed (dontShowIfAny): on this Google Play build, shown unless Google is listed.
		var elsewhere = Obj("OtherStores", null, false).AddComponent<PlatformCondition>();
		elsewhere.dontShowIfAny = true;
		// With Google left out of the stores it hides on, this object stays shown; the other, with
		// its flags at their defaults, is hidden on this build.
		elsewhere.showIfGoogle = false;
		var everywhere = Obj("AllStores", null, false).AddComponent<PlatformCondition>();
		everywhere.dontShowIfAny = true;
		elsewhere.gameObject.SetActive(true);
		everywhere.gameObject.SetActive(true);
		Assert.True(elsewhere.gameObject.activeSelf);
		Assert.False(everywhere.gameObject.activeSelf);
	}

	[Fact]
	public void TheLockedSteeringNoticeShowsOnlyWhileTheConsoleIsClosed()
	{
		// The ship's control, its steering locked as its Update locks it when the pilot may not turn.
		var control = Obj("Player", null, false).AddComponent<ShipControl>();
		// The private lock field is set by reflection so the message can be checked in both lock
		// states.
		FieldInfo locked = typeof(ShipControl).GetField("locked", BindingFlags.NonPublic | BindingFlags.Instance);
		locked.SetValue(control, true);
		GameObject go = Obj("ControlMessage", null, false);
		var message = go.AddComponent<ShipControlMessage>();
		message.shipControl = control;
		message.activeShow = Obj("Steering", go);
		message.inactiveShow = Obj("LookForward", go);
		go.SetActive(true);
		Engine.Frames(1);
		Assert.False(message.activeShow.activeSelf);
		// While locked with the console closed, the look-forward notice shows instead of the
		// steering one.
		Assert.True(message.inactiveShow.activeSelf);

		GameObject console = Obj("ShipConsole");
		console.AddComponent<ShipConsole>();
		console.SetActive(true); // opened, as ShipConsole.Show opens it
		Engine.Run(0.5f);
		// With the console open, the steering object shows even though steering is locked.
		Assert.True(message.activeShow.activeSelf);
		Assert.False(message.inactiveShow.activeSelf);

		console.SetActive(false);
		Engine.Run(0.5f);
		Assert.True(message.inactiveShow.activeSelf);
		// Unlocking brings the steering object back while the console stays closed.
		locked.SetValue(control, false);
		Engine.Run(0.5f);
		Assert.True(message.activeShow.activeSelf);
		Assert.False(message.inactiveShow.activeSelf);
	}

	/// <summary>
	/// The alpha of the first pixel of the last texture drawn through GUI, which is how the fade
	/// overlays are read.
	/// </summary>
	static float DrawnAlpha() { return ((Texture2D)GUI.lastTexture).GetPixel(0, 0).a; }

	[Fact]
	public void FadesAndFlashesReachTheirEnd()
	{
		FadeInOut.Out(1f);
		Engine.Run(0.5f);
		// A one-second fade out is about half opaque after 0.5 s and fully opaque after 1.1 s.
		Assert.InRange(DrawnAlpha(), 0.45f, 0.55f);
		Engine.Run(0.6f);
		Assert.InRange(DrawnAlpha(), 0.95f, 1f);
		FadeInOut.In(1f);
		Engine.Run(1.1f);
		Assert.InRange(DrawnAlpha(), 0f, 0.05f);

		// The ship's flashes: the space flash fades out of black as the scene starts, then hides.
		GameObject player = Obj("Player", null, false);
		var space = player.AddComponent<FlashSpace>();
		space._renderer = Rendered("Flash", player).GetComponent<Renderer>();
		player.SetActive(true);
		// The space flash shows as soon as its object activates, then hides with alpha 0 after 1.6
		// s.
		Assert.True(space._renderer.enabled);
		Engine.Run(1.6f);
		Assert.False(space._renderer.enabled);
		Assert.Equal(0f, space._renderer.material.GetColor("_Color").a, 2);
		// FlashRed for 0.5 s shows the flash again and hides it within 0.6 s.
		player.SendMessage("FlashRed", 0.5f);
		Assert.True(space._renderer.enabled);
		Engine.Run(0.6f);
		Assert.False(space._renderer.enabled);

		// The screen flash of a jump: black fades in, holds, and fades out when the jump ends.
		var screen = Obj("Ship").AddComponent<FlashScreen>();
		// One frame lets FlashScreen start before the jump flash is triggered.
		Engine.Frames(1);
		screen.FlashJumpStart(0.5f);
		Engine.Run(2f);
		// After fading in, the black holds at full alpha until FlashJumpEnd.
		Assert.Equal(1f, DrawnAlpha());
		screen.FlashJumpEnd(0.5f);
		Engine.Run(0.6f);
		Assert.InRange(DrawnAlpha(), 0f, 0.05f);
	}

	[Fact]
	public void SlideUpDownSwingsAboutItsStartAndScrollUvMovesTheTexture()
	{
		var slide = Obj("Hover").AddComponent<SlideUpDown>();
		slide.transform.position = new Vector3(0f, 5f, 0f);
		var scroll = Rendered("Beam").AddComponent<ScrollUV>();
		Engine.Run(1f);
		// SlideUpDown swings one unit either side of its start at y 5: at 4 after one second and
		// at 6 after two.
		Assert.Equal(4f, slide.transform.position.y, 2);
		// ScrollUV moves the texture's y offset by one unit per second of game time.
		Assert.Equal(Time.time, scroll.GetComponent<Renderer>().material.mainTextureOffset.y, 4);
		Engine.Run(1f);
		Assert.Equal(6f, slide.transform.position.y, 2);
	}

	[Fact]
	public void JpgLoadersPutTheFileOnTheirMaterialsAndRenderer()
	{
		string file = Path.Combine(dataFolder, "sky.jpg");
		// The file holds three bytes; the test checks only that textures are replaced and named
		// after the file.
		File.WriteAllBytes(file, new byte[] { 0xFF, 0xD8, 0xFF });
		var original = new Texture2D(1, 1);
		var sky = new Material("Sky") { mainTexture = original };
		var toMaterial = Obj("SkyLoader").AddComponent<JPG_Load_to_material>();
		toMaterial.fileName = file;
		toMaterial.material = new[] { sky };
		GameObject picture = Rendered("Picture");
		picture.AddComponent<JPG_load_to_object>().fileName = file;
		Renderer renderer = picture.GetComponent<Renderer>();
		// Two frames let both loaders read the file and assign it.
		Engine.Frames(2);
		Assert.NotSame(original, sky.mainTexture);
		Assert.True(renderer.enabled);
		Assert.Equal("sky.jpg", renderer.material.mainTexture.name);
		// On application quit, the material loader puts the original texture back on the shared
		// material.
		toMaterial.SendMessage("OnApplicationQuit");
		Assert.Same(original, sky.mainTexture);
	}

	[Fact]
	public void AGateBeamGrowsToItsLengthWhenItComesOn()
	{
		var beam = Obj("Beam", null).AddComponent<Beam>();
		beam.transform.position = new Vector3(0f, 0f, 10f);
		Engine.Frames(1);
		// The beam ends 100 units ahead of its start at z 10, so at z 110.
		Assert.Equal(new Vector3(0f, 0f, 110f), beam.end);
		beam.gameObject.SetActive(false);
		beam.gameObject.SetActive(true);
		// Re-enabling and OnSpawned restart the growth: about halfway (z near 60) after 0.25 s and
		// full length by 0.55 s.
		beam.gameObject.SendMessage("OnSpawned");
		Engine.Run(0.25f);
		Assert.InRange(beam.end.z, 55f, 65f);
		Engine.Run(0.3f);
		Assert.Equal(new Vector3(0f, 0f, 110f), beam.end);
	}
}
