// The gaze menu of the VR head, in the cockpit below the view: a look down at one of its buttons,
// held for UI_Interface's dwell time, runs the button's command. Its screens: the calibration of
// the eye cameras (VRCamera's texts, field of view, eye distance, mono/stereo) and the view (snap
// turns and their reset, HorizontalAngle's drift, the settings' controls and saving them); above
// them the controller's status. The head is recentred by HorizontalAngle as the scene starts.
// Flat-screen play has none (ShowWhen).
using UnityEngine;

static partial class Scenes
{
	static void GazeMenu(GameObject pivot, VRCamera cameras)
	{
		GameObject menu = Make.Obj("GazeMenu", pivot);
		menu.AddComponent<ShowWhen>();
		menu.AddComponent<InGameSettings>();
		var ui = menu.AddComponent<UI_Interface>();
		ui.pCamera = cameras.transform;
		ui.pCursor = Make.Obj("Cursor", menu);
		ui.pCursorInner = Make.Obj("Inner", ui.pCursor);
		Make.Text("ControllerStatus", menu).gameObject.AddComponent<OculusControlerStatus>();

		GameObject calibration = GazeScreen("Calibration", menu, ui.pCamera, true);
		GameObject view = GazeScreen("View", menu, ui.pCamera, false);
		ui.activeScreen = calibration;
		cameras.gui = Make.Text("Params", calibration);
		cameras.zoomText = Make.Text("Zoom", calibration);
		cameras.eyesText = Make.Text("Eyes", calibration);
		GameObject head = cameras.gameObject;
		GazeButton("FovDown", calibration, 35f, head, "ChangeFov", -5f);
		GazeButton("FovUp", calibration, 40f, head, "ChangeFov", 5f);
		GazeButton("EyesCloser", calibration, 45f, head, "ChangeIPD", -0.002f);
		GazeButton("EyesWider", calibration, 50f, head, "ChangeIPD", 0.002f);
		GazeButton("Mono", calibration, 55f, head, "SwitchMono");
		GazeButton("Next", calibration, 60f, null, null).transitionScreen = view;

		head.GetComponent<HorizontalAngle>().driftText = Make.Text("Drift", view);
		GazeButton("Left", view, 35f, head, "Left");
		GazeButton("Right", view, 40f, head, "Right");
		GazeButton("Reset", view, 45f, head, "Reset");
		GazeButton("SaveSettings", view, 50f, menu, "SaveSettings");
		GazeButton("Back", view, 60f, null, null).transitionScreen = calibration;
		// The settings' controls, the checkboxes as gaze buttons further down, each clicking itself.
		SettingsControls(view, setting =>
		{
			UI_Button box = GazeButton(setting.ToString(), view, 62f + 2f * (int)setting, null, "Click");
			box.commandObject = box.gameObject;
			return box.gameObject;
		});
	}

	/// <summary>A screen of the menu, 45 degrees below the eyes and turning with them, beyond the cursor (1.8 ahead, where the gaze's ray starts).</summary>
	static GameObject GazeScreen(string name, GameObject menu, Transform eyes, bool active)
	{
		var screen = Make.Add<UI_Screen>(name, menu, active);
		screen.pCamera = eyes;
		screen.transform.localPosition = new Vector3(0f, -2f, 2f);
		return screen.gameObject;
	}

	/// <summary>A button of a screen (a box collider tagged "Button"), where the eyes meet it when looking that far down.</summary>
	static UI_Button GazeButton(string name, GameObject screen, float lookDown, GameObject target, string command, float? param = null)
	{
		GameObject go = Make.Obj(name, screen);
		go.tag = "Button";
		go.AddComponent<Collider>();
		go.transform.localPosition = new Vector3(0f, 2f - 2f * Mathf.Tan(lookDown * Mathf.Deg2Rad), 0f);
		go.transform.localScale = new Vector3(0.8f, 0.2f, 0.1f);
		var button = go.AddComponent<UI_Button>();
		button.commandObject = target;
		button.command = command;
		button.paramTypeFloat = param.HasValue;
		button.paramFloat = param ?? 0f;
		button.radioButtons = new GameObject[0];
		return button;
	}
}
