using UnityEngine;
using Xunit;

/// <summary>
/// Flying and controls (job 12), VR (job 20) and the on-screen keyboard (job 21): the player's ship
/// built as Host builds it (Host/SpaceScenes.cs PlayerShip, Head, Thrusters, TouchInput; the gaze
/// menu of Host/VRScene.cs) flown by gamepad, touch, tilt and gaze, and the rules they rest on.
/// </summary>
public class FlightTests : EngineTest
{
	public FlightTests()
	{
		PlayerUpgrade.Clear();
		ShipConsole.instance = null;
		VRCamera.instance = null;
		HorizontalAngle.frontAngle = HorizontalAngle.myAngle = HorizontalAngle.gyroDrift = 0f;
		MUI_Input.MUIObject = null;
		typeof(CrewMenu).GetField("visible", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
	}

	static T Rendered<T>(string name, GameObject parent) where T : Component
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<T>();
	}

	/// <summary>The head: the mouse turns it in VR, and it carries the two eye cameras.</summary>
	static VRCamera Head(GameObject parent)
	{
		GameObject head = Obj("Head", parent);
		head.AddComponent<MouseFakeGyro>();
		var cameras = head.AddComponent<VRCamera>();
		cameras.pCameraL = Obj("CameraL", head).AddComponent<Camera>();
		cameras.pCameraR = Obj("CameraR", head).AddComponent<Camera>();
		cameras.pCameraR.tag = "MainCamera";
		return cameras;
	}

	/// <summary>The ship's pieces that the controls read, woken together as a loaded scene wakes them.</summary>
	static Player Ship(bool vr)
	{
		Player.SetVRMode(vr);
		GameObject root = Obj("Player");
		root.SetActive(false);
		root.AddComponent<Rigidbody>().drag = 1f;
		root.AddComponent<AudioSource>();
		root.AddComponent<Party>().party = eParty.friend;
		var player = root.AddComponent<Player>();
		var fly = root.AddComponent<FlyPlayer>();
		var control = root.AddComponent<ShipControl>();
		root.AddComponent<Buttons>();
		GameObject pivot = Obj("Ship", root);
		player.shipPivot = fly.ship = control.pShipPivot = pivot.transform;
		control.shipRb = root.GetComponent<Rigidbody>();
		control.pHead = Head(pivot).transform;
		player.virtualHead = Obj("VirtualHead", pivot).transform;
		control.cursor2D = Obj("Cursor2D", pivot).transform;
		control.trusterR = Rendered<MeshRenderer>("TrusterR", pivot).transform;
		control.trusterL = Rendered<MeshRenderer>("TrusterL", pivot).transform;
		control.trusterRU = Rendered<MeshRenderer>("TrusterRU", pivot).transform;
		control.trusterLU = Rendered<MeshRenderer>("TrusterLU", pivot).transform;
		control.engineB = Obj("EngineB", pivot).transform;
		fly.truster = new[] { control.engineB };
		var cannon = Obj("PlasmaCannon", pivot).AddComponent<Cannon>();
		cannon.barrel = new[] { Obj("Barrel", cannon.gameObject).transform };
		cannon.enabled = false;
		player.cannonComponent = new[] { cannon };
		control.guns = new[] { cannon.transform };

		GameObject cockpit = Obj("Cockpit", pivot);
		fly.textSpeed = Rendered<TextMesh>("Speed", cockpit);
		fly.textThrottle = Rendered<TextMesh>("Throttle", cockpit);
		fly.throttleSlider = Obj("ThrottleSlider", cockpit).AddComponent<ThrottleSlider>();
		fly.throttleSlider.square = Obj("Square", fly.throttleSlider.gameObject).transform;
		var stick = Obj("VirtualJoystick", cockpit).AddComponent<VirtualJoystick>();
		stick.borders = Obj("Borders", stick.gameObject);
		stick.stick = Obj("Stick", stick.gameObject);
		cockpit.AddComponent<InputAccelerometer>();
		cockpit.transform.localPosition = new Vector3(0f, 0f, 2f); // its pieces with it
		root.SetActive(true);
		return player;
	}

	[Fact]
	public void AGamepadTurnsTheShipSpeedsItUpAndLooksBehind()
	{
		Engine.SetJoysticks("Gamepad");
		Player player = Ship(true);
		Transform pivot = player.shipPivot;
		var body = player.GetComponent<Rigidbody>();
		Engine.Frames(2);
		Assert.True(Player.useJoystick);
		Assert.False(Player.autoThrottle); // joystickThrottle is off: the throttle is the player's

		Engine.SetAxis("Horizontal", 1f); // the yaw axis that the settings name
		Engine.Run(1f);
		Engine.SetAxis("Horizontal", 0f);
		Assert.InRange(pivot.eulerAngles.y, 20f, 60f);

		// R2 held makes the pitch axis the throttle; pushed past the top, it stays at 100%.
		Engine.SetKey(KeyCode.JoystickButton7, true);
		Engine.SetAxis("Vertical", -1f);
		Engine.Run(1.5f);
		Engine.SetAxis("Vertical", 0f);
		Engine.SetKey(KeyCode.JoystickButton7, false);
		Assert.Equal("100%", player.GetComponent<FlyPlayer>().textThrottle.text);
		Engine.Run(3f);
		Assert.True(body.velocity.magnitude > 60f);
		Assert.True(Vector3.Dot(body.velocity.normalized, pivot.forward) > 0.99f);

		// L2 turns the head round; the primary fire button then fires the rear cannon.
		Engine.SetKey(KeyCode.JoystickButton6, true);
		Engine.Frames(2);
		Engine.SetKey(KeyCode.JoystickButton6, false);
		Assert.True(Player.lookBehind);
		Assert.Equal(180f, player.GetComponent<ShipControl>().pHead.localEulerAngles.y, 1);
		Engine.SetKey(KeyCode.JoystickButton0, true);
		player.GetComponent<Buttons>().Update();
		Assert.True(Buttons.GetFireButton((int)Button.LOOK_BEHIND));
		Assert.False(Buttons.GetFireButton((int)Button.PRIMARY));
		GameObject screen = Obj("CrewMenu"); // a screen that holds the guns while it is open
		screen.AddComponent<Buttons_Lock>();
		Assert.False(Buttons.GetFireButton((int)Button.LOOK_BEHIND));
		screen.SetActive(false);
		Assert.True(Buttons.GetFireButton((int)Button.LOOK_BEHIND));
	}

	[Fact]
	public void OnAFlatScreenTheTouchStickTiltAndThrottleSliderFlyTheShipAsTheSettingsSay()
	{
		Player player = Ship(false);
		Transform pivot = player.shipPivot;
		Engine.Frames(2);

		// A finger put down on free screen space shows the stick; dragged up, it lifts the nose.
		Engine.SetTouches(new Touch { fingerId = 0, position = new Vector2(960f, 540f), phase = TouchPhase.Began });
		Engine.Frames(1);
		Assert.True(VirtualJoystick.IsVisible());
		InputG.Check(); // the touch on the right half of the screen
		Assert.True(InputG.R && !InputG.L);
		Engine.SetTouches(new Touch { fingerId = 0, position = new Vector2(960f, 740f), phase = TouchPhase.Moved });
		Engine.Run(1f);
		Assert.True(pivot.forward.y > 0.2f);
		Engine.SetTouches(new Touch { fingerId = 0, position = new Vector2(960f, 740f), phase = TouchPhase.Ended });
		Engine.Frames(1);
		Engine.SetTouches();
		Assert.False(VirtualJoystick.IsVisible());

		// Tilt steering with the pitch inverted, as saved settings (InGameSettings) give the ship:
		// the device tilted back lifts the nose instead of lowering it.
		Player.SetRotation(Quaternion.identity);
		PlayerPrefs.SetInt("MUI_check_UseAccelerometer", 1);
		PlayerPrefs.SetInt("MUI_check_inverseV", 1);
		player.gameObject.AddComponent<InGameSettings>().SaveSettings();
		Engine.SetAcceleration(new Vector3(0f, -0.5f, 0f));
		Engine.Run(1f);
		Assert.True(pivot.forward.y > 0.1f);

		// A touch above the slider's track sets the throttle to its top; the ship gathers speed.
		ThrottleSlider slider = player.GetComponent<FlyPlayer>().throttleSlider;
		MUI_Input_Multi.MUIHitPoint = slider.transform.position + slider.transform.up;
		slider.Click();
		Assert.Equal(1f, Player.GetThrottle(), 3);
		Engine.Run(3f);
		Assert.True(player.GetComponent<Rigidbody>().velocity.magnitude > 10f);
	}

	[Fact]
	public void EnergyRoutingSetsTopSpeedAndShieldRegenerationAndItsMessageHidesAfterThreeSeconds()
	{
		GameObject ship = Obj("Ship");
		ship.SetActive(false);
		Message message = MessageLine();
		var energy = Obj("Energy").AddComponent<EnergySetup>();
		energy.flyPlayer = ship.AddComponent<FlyPlayer>();
		energy.hullPlayer = ship.AddComponent<Hull_Player>();
		energy.arrow = new Renderer[] { Rendered<MeshRenderer>("ArrowShield", energy.gameObject), Rendered<MeshRenderer>("ArrowEngine", energy.gameObject) };
		energy.material = new[] { new Material("Even"), new Material("More"), new Material("Less") };
		Engine.Run(1f); // the message line hides itself at the start

		energy.Energy2Engine();
		Assert.Equal(115f, energy.flyPlayer.maxSpeed);
		Assert.Equal(0, energy.hullPlayer.shieldReg);
		Assert.Same(energy.material[1], energy.arrow[1].material);
		Engine.Run(2f);
		Assert.True(Message.IsVisible());
		Assert.Contains("x0", message.GetComponent<TextMesh>().text); // regeneration x0, top speed 115
		Assert.EndsWith("115", message.GetComponent<TextMesh>().text);
		Engine.Run(2f);
		Assert.False(Message.IsVisible());

		energy.Energy2Shield();
		Assert.Equal(60f, energy.flyPlayer.maxSpeed);
		Assert.Equal(3, energy.hullPlayer.shieldReg);
		energy.EnergyEqual();
		Assert.Equal(80f, energy.flyPlayer.maxSpeed);
		Assert.Same(energy.material[0], energy.arrow[0].material);
	}

	[Fact]
	public void NearItsTargetSlowNearObjectSlowsTheShipHeadingForIt()
	{
		Player player = Ship(false);
		var slow = Obj("Corvette").AddComponent<SlowNearObject>();
		slow.target = slow.transform;
		slow.transform.position = new Vector3(0f, 0f, 60f);
		Engine.Run(0.5f);
		Assert.Equal(0.5f, SlowNearObject.GetSpeed(), 3); // (60 - bias 10) / distance 100
		Player.SetRotation(Quaternion.Euler(0f, 90f, 0f));
		Engine.Run(0.2f);
		Assert.Equal(1f, SlowNearObject.GetSpeed());
		Object.DestroyImmediate(slow.gameObject);
	}

	[Fact]
	public void LateInPlayAShipToldToFaceAPointTurnsToItGraduallyInsteadOfSnapping()
	{
		Engine.Run(100f); // a hundred seconds of play before the ship is told to turn
		Player player = Ship(false);
		Engine.Frames(2);
		var aside = new Vector3(1000f, 0f, 0f);
		Player.FaceTowardPosition(aside);
		Engine.Frames(1);
		float Facing() => Vector3.Dot(player.shipPivot.forward, (aside - player.transform.position).normalized);
		Assert.True(Facing() < 0.2f); // turned a little, not snapped round
		Engine.Run(6f);
		Assert.True(Facing() > 0.999f);
	}

	/// <summary>
	/// The aim assist's lead: ships move only in physics steps, so a slow device that runs two of
	/// them per rendered frame must not see the target's speed doubled, nor a fast one see it halved.
	/// </summary>
	[Fact]
	public void AimAssistLeadsACrossingShipByItsTrueSpeedWhetherFramesAreSlowerOrFasterThanPhysics()
	{
		float step = Engine.frameStep;
		try
		{
			Player player = Ship(false);
			Cannon cannon = player.cannonComponent[0];
			var cursor = Obj("InfoCursor", null, false).AddComponent<InfoCursor>(); // inactive: it keeps the target given
			GameObject target = Obj("Fighter", null, false);
			target.transform.position = new Vector3(-90f, 0f, 1000f); // crossing 1000 ahead at 60
			target.AddComponent<Party>().party = eParty.enemy;
			var body = target.AddComponent<Rigidbody>();
			body.velocity = new Vector3(60f, 0f, 0f);
			cursor.pTarget = target.AddComponent<Hull>();
			cursor.pTarget.enabled = false; // no Start: off ShipsManager's list
			target.SetActive(true);
			cannon.aimAssists = true; // as the player's plasma cannon prefab has it
			cannon.infoCursorTargetter = cursor;
			cannon.enabled = true;
			Rigidbody ship = player.GetComponent<Rigidbody>();

			// The angle between the guns and the intercept of a 600 bullet with the true relative velocity.
			float Miss()
			{
				Transform gun = cannon.transform;
				Vector3 aim = Player.PredictTarget(gun.position, target.transform.position, body.velocity - ship.velocity, 600f);
				return System.MathF.Acos(Mathf.Min(1f, Vector3.Dot(gun.forward, (aim - gun.position).normalized))) * Mathf.Rad2Deg;
			}

			Engine.frameStep = 0.04f; // two physics steps of 0.02 a frame
			Engine.Run(1.5f);
			Assert.Same(target, cannon.GetAimAssistentTarget());
			Assert.InRange(Miss(), 0f, 2f); // the lead is 5.7 degrees; twice the speed gives 11.5
			Engine.frameStep = 0.01f; // a physics step every other frame
			Engine.Run(1.5f);
			Assert.Same(target, cannon.GetAimAssistentTarget());
			Assert.InRange(Miss(), 0f, 2f); // half the speed would lead by 2.9
			Assert.Empty(Engine.errors);
		}
		finally { Engine.frameStep = step; }
	}

	/// <summary>A gaze button as Host's gaze menu has it: a box collider tagged "Button" where the eyes meet it.</summary>
	static UI_Button GazeButton(string name, GameObject screen, float y, GameObject target, string command)
	{
		GameObject go = Obj(name, screen);
		go.tag = "Button";
		go.AddComponent<Collider>();
		go.transform.localPosition = new Vector3(0f, y, 0f);
		go.transform.localScale = new Vector3(0.8f, 0.2f, 0.1f);
		var button = go.AddComponent<UI_Button>();
		button.commandObject = target;
		button.command = command;
		button.paramTypeFloat = true;
		button.paramFloat = 5f;
		button.radioButtons = new GameObject[0];
		return button;
	}

	[Fact]
	public void AGazeHeldOnACalibrationButtonChangesTheCamerasAndTheCalibrationIsLoadedOnTheNextStart()
	{
		Player.SetVRMode(true);
		GameObject rig = Obj("Rig");
		rig.SetActive(false);
		VRCamera cameras = Head(rig);
		Transform head = cameras.transform;
		Object.DestroyImmediate(head.GetComponent<MouseFakeGyro>()); // the head is turned by hand here
		cameras.gui = Rendered<TextMesh>("Params", rig);
		var ui = rig.AddComponent<UI_Interface>();
		ui.pCamera = head;
		ui.pCursor = Obj("Cursor", rig);
		ui.pCursorInner = Obj("Inner", ui.pCursor);
		GameObject calibration = Obj("Calibration", rig), view = Obj("View", rig);
		view.SetActive(false);
		calibration.AddComponent<UI_Screen>();
		view.AddComponent<UI_Screen>();
		calibration.transform.localPosition = view.transform.localPosition = new Vector3(0f, -1.5f, 1.5f);
		ui.activeScreen = calibration;
		GazeButton("FovUp", calibration, 0f, head.gameObject, "ChangeFov");
		GazeButton("Next", calibration, -0.5f, null, null).transitionScreen = view;
		rig.SetActive(true);
		Engine.Frames(1);
		Assert.Equal(60f, cameras.pCameraR.fieldOfView);
		Assert.Equal(cameras.eyeOffset, cameras.pCameraL.projectionMatrix.m02);
		Assert.True(float.IsFinite(cameras.eyeOffset)); // screenWmm from the screen's size and dpi

		head.localEulerAngles = new Vector3(45f, 0f, 0f); // looking down at FovUp for the dwell time
		Engine.Run(2.1f);
		Assert.Equal(65f, cameras.pCameraR.fieldOfView);
		Assert.Contains("FOV 65 deg", cameras.gui.text);
		head.localEulerAngles = Vector3.zero; // a look ahead hides the cursor: nothing more runs
		Engine.Run(2.1f);
		Assert.False(ui.pCursor.activeSelf);
		Assert.Equal(65f, cameras.FOV);
		head.localEulerAngles = new Vector3(53f, 0f, 0f); // Next switches the screens
		Engine.Run(2.7f);
		Assert.False(calibration.activeSelf);
		Assert.True(view.activeSelf);

		cameras.ChangeIPD(1f); // past the widest: kept at 78 mm
		cameras.SwitchMono();
		Assert.Equal(0.078f, cameras.eyeDistance);
		Assert.Equal(cameras.pCameraL.transform.localPosition, cameras.pCameraR.transform.localPosition);
		float offset = cameras.eyeOffset + 0.1f;
		cameras.ChangeOffset(0.1f); // the images moved apart by hand: kept, on the cameras and in the save
		Assert.Equal(offset, cameras.eyeOffset, 4);
		Assert.Equal(offset, cameras.pCameraL.projectionMatrix.m02, 4);
		PlayerPrefs.Save();

		Engine.Reset(dataFolder);
		VRCamera again = Head(null);
		Engine.Frames(1);
		Assert.Equal(65f, again.pCameraL.fieldOfView);
		Assert.Equal(0.078f, again.eyeDistance);
		Assert.Equal(again.pCameraL.transform.localPosition, again.pCameraR.transform.localPosition);
		Assert.Equal(offset, again.eyeOffset, 4);
		Assert.Equal(offset, again.pCameraL.projectionMatrix.m02, 4);

		// A calibration saved by another version of the camera is not loaded.
		PlayerPrefs.SetInt("VR-Camera-CallibrationDone", 6);
		VRCamera older = Head(null);
		Engine.Frames(1);
		Assert.Equal(60f, older.FOV);
	}

	[Fact]
	public void TheHeadIsRecentredAtStartSnapTurnsAndTurnsRound()
	{
		Player.SetVRMode(true);
		GameObject rig = Obj("Rig");
		rig.SetActive(false);
		VRCamera cameras = Head(rig);
		GameObject head = cameras.gameObject;
		head.AddComponent<HorizontalAngle>().headRotation = head.transform;
		Object.DestroyImmediate(head.GetComponent<MouseFakeGyro>());
		head.AddComponent<MouseFakeGyro>(); // after HorizontalAngle, as Host orders them: it writes the yaw last
		rig.SetActive(true);
		float Yaw() => Mathf.DeltaAngle(0f, head.transform.localEulerAngles.y);

		Engine.SetAxis("Mouse X", 2f); // the head turned 30 degrees before the start's recentring
		Engine.Frames(3);
		Engine.SetAxis("Mouse X", 0f);
		Engine.Run(1f);
		Assert.Equal(0f, Yaw(), 1);

		head.SendMessage("Right"); // eased to within half a degree
		Engine.Run(2f);
		Assert.InRange(Yaw(), -22.5f, -21.4f);
		head.SendMessage("Left");
		head.SendMessage("Left");
		Engine.Run(2f);
		Assert.InRange(Yaw(), 21.4f, 22.5f);
		head.SendMessage("Reset"); // back to the headset's own heading
		Engine.Frames(1);
		Assert.Equal(30f, Yaw(), 1);
		VRCamera.Rotate180();
		Engine.Frames(1);
		Assert.Equal(-150f, Yaw(), 1);
	}

	[Fact]
	public void OnAPhoneAHeadTurnAcrossNorthWhileTheDeviceIsStillCountsAsASmallDrift()
	{
		RuntimePlatform platform = Application.platform;
		Application.platform = RuntimePlatform.Android; // the compensator runs on phones only
		try
		{
			Player.SetVRMode(true);
			GameObject head = Obj("Head", null, false);
			head.AddComponent<HorizontalAngle>().headRotation = head.transform; // it writes the head's yaw here
			head.AddComponent<MouseFakeGyro>();
			head.AddComponent<GyroDriftCompensator>().pHead = head.transform;
			head.SetActive(true);
			Engine.Run(1f); // past the start's recentring
			void Turn(float yaw) { HorizontalAngle.frontAngle = HorizontalAngle.myAngle = yaw; Engine.Frames(1); }
			Turn(-1f); // yaw 359
			Engine.SetAcceleration(new Vector3(0f, 0f, -1f)); // the device moved: the measure starts at 359
			Engine.Frames(1);
			Turn(1f); // 2 degrees on, across 0, the device still
			Engine.Run(2.1f);
			Assert.InRange(HorizontalAngle.gyroDrift, -1.5f, -0.5f); // a drift of 1 degree a second (kept negated), not -30
		}
		finally { Application.platform = platform; }
	}

	[Fact]
	public void VRAndFlatScreenPiecesFollowTheMode()
	{
		Player.SetVRMode(false);
		GameObject scene = Obj("Scene");
		scene.SetActive(false);
		GameObject gazeMenu = Obj("GazeMenu", scene);
		gazeMenu.AddComponent<ShowWhen>(); // VR only, destroyed otherwise
		var hideOnly = Obj("VRHint", scene).AddComponent<ShowWhen>();
		hideOnly.destroy = false;
		var stick = Obj("Stick", scene).AddComponent<VirtualJoystick>();
		stick.borders = stick.stick = Obj("Borders", stick.gameObject);
		var vrOnly = Obj("Switch", scene).AddComponent<RunComponentInMode>();
		vrOnly.m_Component = stick;
		vrOnly.VR = true;
		GameObject place = Obj("FlatPlace", scene);
		place.transform.position = new Vector3(1f, 2f, 3f);
		var move = Obj("Panel", scene).AddComponent<MoveToInMode>();
		move.target = place.transform;
		move.parenting = true;
		scene.SetActive(true);
		Engine.Frames(1);

		Assert.True(gazeMenu == null);
		Assert.False(hideOnly.gameObject.activeSelf);
		Assert.False(stick.enabled);
		Assert.Equal(place.transform, move.transform.parent);
		Assert.Equal(new Vector3(1f, 2f, 3f), move.transform.position);
	}

	[Fact]
	public void AVRMenuFollowsTheHeadByQuarterTurns()
	{
		GameObject head = Obj("Head");
		GameObject menu = Obj("Menu");
		menu.SetActive(false);
		menu.transform.position = new Vector3(0f, 0f, 3f);
		var rotate = menu.AddComponent<MenuVRRotate>();
		rotate.head = head.transform;
		menu.SetActive(true);

		head.transform.localEulerAngles = new Vector3(0f, 100f, 0f); // into the right quarter
		Engine.Run(3f);
		Assert.True((menu.transform.position - new Vector3(3f, 0f, 0f)).magnitude < 0.2f); // it stops within 2 degrees
		float yaw = menu.transform.localEulerAngles.y;
		Assert.InRange(yaw, 88f, 90f);
		rotate.DisableRotation();
		head.transform.localEulerAngles = new Vector3(0f, 200f, 0f);
		Engine.Run(3f);
		Assert.Equal(yaw, menu.transform.localEulerAngles.y);

		// Woken with the head between two quarters (40 degrees), a menu takes the nearest and follows from there.
		head.transform.localEulerAngles = new Vector3(0f, 40f, 0f);
		GameObject other = Obj("Menu2", null, false);
		other.transform.position = new Vector3(0f, 0f, 3f);
		other.AddComponent<MenuVRRotate>().head = head.transform;
		other.SetActive(true);
		head.transform.localEulerAngles = new Vector3(0f, 135f, 0f);
		Engine.Run(3f);
		Assert.InRange(other.transform.localEulerAngles.y, 88f, 90f);
	}

	[Fact]
	public void AFieldOpensTheKeyboardWhichTypesFromItsKeysAndTheDevicesAndCancelKeepsTheField()
	{
		GameObject screen = Obj("MainScreen");
		GameObject k = Obj("ScreenKeyboard");
		k.SetActive(false);
		var keyboard = k.AddComponent<MUI_ScreenKeyboard>();
		keyboard.inputText = Rendered<TextMesh>("Input", k).gameObject.AddComponent<MUI_InputText>();
		keyboard.inputLabel = Rendered<TextMesh>("Label", k);
		keyboard.hideShowWindows = new GameObject[0];
		foreach (char c in "qwertyuiopasdfghjklzxcvbnm@ .") Rendered<TextMesh>(c.ToString(), k);
		Rendered<TextMesh>("Text", Obj("SHIFT", k));
		Rendered<TextMesh>("SYMBOLS", k);
		var field = Rendered<TextMesh>("Name", screen).gameObject.AddComponent<MUI_InputText>();
		field.screenKeyboard = keyboard;
		field.label = "Name";
		field.hideScreen = screen;
		field.text = "ab";

		field.Click();
		Assert.True(k.activeSelf);
		Assert.False(screen.activeSelf);
		Assert.Equal("Name", keyboard.inputLabel.text);
		Engine.SetKey(KeyCode.C, true); // the device's keys type too while the keyboard is open
		Engine.Frames(1);
		Engine.SetKey(KeyCode.C, false);
		foreach (string key in new[] { "SYMBOLS", "SHIFT", "h", "s", "SHIFT", "q" }) // page 2: "h" is blank, "s" is ~
			keyboard.OnKeyPressed(key);
		Assert.Equal("abc~1", keyboard.inputText.text);
		keyboard.OnKeyPressed("?");
		Assert.Contains(Engine.errors, e => e.Contains("Unknown key"));

		keyboard.CancelKeyboard();
		Assert.Equal("ab", field.text);
		Assert.True(screen.activeSelf);
		field.Click(); // opened again: on the letters page, with the field's text
		keyboard.OnKeyPressed("q");
		Engine.SetKey(KeyCode.Return, true);
		Engine.Frames(1);
		Assert.Equal("abq", field.text);
		Assert.False(k.activeSelf);
	}
}
