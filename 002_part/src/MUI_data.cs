using UnityEngine;

/// <summary>
/// The on/off settings (checkboxes of the settings screen).
/// </summary>
public enum eSettingsCheck
{
	handsLeft,			// HUD icons laid out for the left hand
	inverseV,			// pitch inverted (stick/tilt forward pulls up)
	UseAccelerometer,	// steer by tilting the device
	joystick,			// use a gamepad when one is attached
	joystickThrottle,	// with a gamepad in VR, the throttle still runs by itself
	headBarrelRoll,		// tilting the head rolls the ship
	voAuto				// the console goes on by itself when its voice-over ends
}

/// <summary>
/// The input axes that the controls read; each setting holds the name of an input axis.
/// </summary>
public enum eSettingsAxes
{
	Throttle,	// FlyPlayer: throttle, ignored when it is the same axis as pitch or yaw
	pitch,		// ShipControl: pitch; FlyPlayer: throttle while R2 is held
	yaw,		// ShipControl: yaw (roll while R2 is held)
	roll,		// Player: a roll axis apart from pitch and yaw makes the stick advanced
	barrelRoll	// ShipControl: barrel roll, when the head does not roll the ship
}

/// <summary>
/// The sliders, each 0..1.
/// </summary>
public enum eSettingsSlider
{
	audioMusicVol,
	sfx,
	Sensitivity
}

/// <summary>
/// The gamepad buttons; each setting holds a KeyCode.
/// </summary>
public enum eSettingsButtons
{
	firePrimary,
	fireSecondary,
	L2,			// look behind
	R2			// shift: the stick rolls the ship instead of turning it
}

/// <summary>
/// The settings of the game, kept in PlayerPrefs: a value that was never set reads as its default
/// below. Set values live in PlayerPrefs' memory until Save writes them to disk (or the
/// application quits, as PlayerPrefs does).
/// </summary>
[System.Serializable]
public class MUI_data
{
	/// <summary>
	/// Whether long texts may be broken into lines at spaces; Trl turns it off for Chinese, which
	/// has no spaces between words.
	/// </summary>
	[System.NonSerialized]
	static public bool lineBreak = true;

	// Defaults for a first start, one per enum member in enum order.
	static protected bool[] defaultCheck = new bool[]{
		false,	// handsLeft
		false,	// inverseV
		false,	// UseAccelerometer
		true,	// joystick: only used when a gamepad is attached
		false,	// joystickThrottle
		true,	// headBarrelRoll
		true	// voAuto
	};
	// Unity's default axes: a two-axis stick both turns and rolls, so no axis is left unset.
	static protected string[] defaultAxes = new string[]{
		"Vertical",		// Throttle: same as pitch, so throttle comes from pitch while R2 is held
		"Vertical",		// pitch
		"Horizontal",	// yaw
		"Horizontal",	// roll
		"Horizontal"	// barrelRoll
	};
	static protected float[] defaultSlider = new float[]{
		0.5f,	// audioMusicVol
		1f,		// sfx
		1f		// Sensitivity: ShipControl's own neutral value
	};
	// A generic gamepad: button 0 and 1 fire, buttons 6 and 7 are L2 and R2.
	static protected KeyCode[] defaultButtons = new KeyCode[]{
		KeyCode.JoystickButton0,	// firePrimary
		KeyCode.JoystickButton1,	// fireSecondary
		KeyCode.JoystickButton6,	// L2
		KeyCode.JoystickButton7		// R2
	};

	static protected string Key(eSettingsCheck s) { return "MUI_check_" + s.ToString(); }
	static protected string Key(eSettingsAxes s) { return "MUI_axis_" + s.ToString(); }
	static protected string Key(eSettingsSlider s) { return "MUI_slider_" + s.ToString(); }
	static protected string Key(eSettingsButtons s) { return "MUI_button_" + s.ToString(); }

	static public bool Get(eSettingsCheck s)
	{
		return PlayerPrefs.GetInt(Key(s), defaultCheck[(int)s] ? 1 : 0) != 0;
	}

	static public void Set(eSettingsCheck s, bool val)
	{
		PlayerPrefs.SetInt(Key(s), val ? 1 : 0);
	}

	/// <summary>
	/// The name of the input axis for Input.GetAxis; null when the axis is set to none.
	/// </summary>
	static public string GetAxis(eSettingsAxes s)
	{
		string axis = PlayerPrefs.GetString(Key(s), defaultAxes[(int)s]);
		if(axis.Length == 0)
			return null;
		return axis;
	}

	static public KeyCode GetButton(eSettingsButtons s)
	{
		return (KeyCode)PlayerPrefs.GetInt(Key(s), (int)defaultButtons[(int)s]);
	}

	static public float GetFloat(eSettingsSlider s)
	{
		return PlayerPrefs.GetFloat(Key(s), defaultSlider[(int)s]);
	}

	/// <summary>
	/// Values outside the slider's 0..1 are clamped.
	/// </summary>
	static public void SetFloat(eSettingsSlider s, float val)
	{
		PlayerPrefs.SetFloat(Key(s), Mathf.Clamp01(val));
	}

	/// <summary>
	/// Writes the settings to disk.
	/// </summary>
	static public void Save()
	{
		PlayerPrefs.Save();
	}
}
