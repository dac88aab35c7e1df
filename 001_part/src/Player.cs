/*
 * Holds the player ship's global state in static fields and exposes static accessors that reach
 * the ship through instance, which Awake sets. Awake resets the per-run flags, caches FlyPlayer,
 * copies the death level from LoadingLevel and applies the settings; Start then sets the rocket
 * capacity from upgrades. Most static members dereference instance, so a Player must have woken
 * before they are called. Movement calls go to FlyPlayer, orientation reads go to shipPivot, and
 * weapons are addressed by index into weapon and cannonComponent.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Player : MonoBehaviour
{
	public static bool VR;
	public static bool useJoystick;
	public static bool advancedJoystick;
	public static bool shiftJoystick;
	public static bool autoThrottle = true;
	public static Player instance;
	public static bool headBarrelRoll = true;
	public static bool jammed;
	public static bool inBase;
	public static bool lookBehind;
	public static GameObject gameObj;
	public static int maxRockets;
	public static bool canJump = true;
	public static bool immune;
	private static float speedPercent = 1f;
	private static bool turn = true;
	public static float locationRadius = 4000f;
	public static string levelToLoadOnDeath;
	public Transform shipPivot;
	public Transform virtualHead;
	public GameObject[] weapon;
	public Cannon[] cannonComponent;
	private FlyPlayer flyPlayer;
	public static bool docked;

	/// <summary>
	/// Stores the mode, sets the delete flags of MUI_Input and MUI_setup_Scaler to m and
	/// MUI_Input_VR's to the opposite, and saves the mode under "VRMode" as 1 or 0.
	/// </summary>
	public static void  SetVRMode (bool m)
	{
		VR = m;
		
		MUI_Input.delete = m;
		
		MUI_Input_VR.delete = (m == false);
		
		MUI_setup_Scaler.delete = m;
		
		Force_VR.ignore = true;
		
		PlayerPrefs.SetInt("VRMode", m == true ? 1 : 0);
	}
	
	public virtual void  Awake ()
	{
		instance = this;
		// Static fields outlive the scene, so each new Player resets them here; the settings-based
		// flags are recomputed by UpdateSettings below.
		Player.docked = false;
		Player.turn = true;
		Player.canJump = true;
		Player.jammed = false;
		Player.inBase = false;
		Player.lookBehind = false;
		Player.speedPercent = 1f;
		
		Player.gameObj = gameObject;
		flyPlayer = (FlyPlayer) GetComponent (typeof(FlyPlayer));
		Player.levelToLoadOnDeath = LoadingLevel.levelBackFromMission;
		UpdateSettings ();
	}
	
	public virtual void  Start ()
	{		
		// Eight rockets is the base; with the rocketsAmmo upgrade its value is added and truncated
		// to an integer, so a value of 4 gives 12.
		maxRockets = 8;
		
		if ((PlayerUpgrade.GetUpgrade ((int)PlayerUpgrade.upgradeFlags.backCannonDouble) != 0))
			EnableWeapon (3);
		if ((PlayerUpgrade.GetUpgrade ((int)PlayerUpgrade.upgradeFlags.rocketsAmmo) != 0))
			maxRockets = (int)(maxRockets + PlayerUpgrade.GetUpgradeValue ((int)PlayerUpgrade.upgradeFlags.rocketsAmmo));
	}
	
	public static Transform VirtualHead ()
	{
		return Player.instance.virtualHead;
	}
	
	public static void  UpdateSettings ()
	{
		useJoystick = MUI_data.Get (eSettingsCheck.joystick);
		// A joystick enabled in settings is ignored when Unity reports no joystick names.
		if ((useJoystick && (Input.GetJoystickNames ().Length == 0)))
			useJoystick = false;
		// Auto throttle only applies in VR, and there only without a joystick or with the joystick
		// throttle setting on: VR with a joystick and that setting off gives false.
		autoThrottle = (VR && (useJoystick == false || MUI_data.Get (eSettingsCheck.joystickThrottle)));
		advancedJoystick = false;
		if (useJoystick) {
			string pitch = MUI_data.GetAxis (eSettingsAxes.pitch);
			string yaw = MUI_data.GetAxis (eSettingsAxes.yaw);
			string roll = MUI_data.GetAxis (eSettingsAxes.roll);
			string barrelRoll = MUI_data.GetAxis (eSettingsAxes.barrelRoll);
			// Marks the joystick as advanced when the roll axis or the barrel-roll axis is bound
			// to a name that is neither the pitch axis nor the yaw axis.
			if ((((roll != pitch) && (roll != yaw)) || ((barrelRoll != pitch) && (barrelRoll != yaw))))
				advancedJoystick = true;
		}
		headBarrelRoll = MUI_data.Get (eSettingsCheck.headBarrelRoll);
		// These two messages use the default SendMessage option, which expects a receiver on the
		// Player object; the cannon message below uses DontRequireReceiver.
		Player.instance.gameObject.SendMessage ("SensitivityChanged");
		Player.instance.gameObject.SendMessage ("AxesChanged");
		ShipConsole.SetVOAuto (MUI_data.Get (eSettingsCheck.voAuto));
		
		foreach (Cannon cannon in Player.instance.cannonComponent) {
			// Only cannons that are active in the hierarchy are told about the change.
			if (cannon.gameObject && cannon.gameObject.activeInHierarchy)
				cannon.gameObject.SendMessage ("OnSettingsChanged", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public static Cannon[] GetCannon (int weapon)
	{
		// Weapon 2 is returned together with cannon 3 as a pair; any other index returns a single
		// cannon.
		if ((weapon == 2))
			return new Cannon[2] {Player.instance.cannonComponent[weapon], Player.instance.cannonComponent[weapon + 1]
		}; else
			return new Cannon[1] {Player.instance.cannonComponent[weapon]
		};
	}
	
	public static void  SetRockets (int i)
	{
		// Rockets are held as the ammo of the Cannon on weapon[1], clamped to the range: 20 with a
		// maximum of 8 gives 8.
		int rocket = Mathf.Clamp (i, 0, maxRockets);
		((Cannon) Player.instance.weapon[1].GetComponent (typeof(Cannon))).SetAmmo (rocket);
	}
	
	public static void  SetMaxRockets ()
	{
		((Cannon) Player.instance.weapon[1].GetComponent (typeof(Cannon))).SetAmmo (maxRockets);
	}
	
	public static int GetRockets ()
	{
		return ((Cannon) Player.instance.weapon[1].GetComponent (typeof(Cannon))).ammo;
	}
	
	public static void  EnableWeapon (int i)
	{
		// With the backCannonDouble upgrade, weapon 2 also switches weapon 3; DisableWeapon
		// mirrors this.
		if ((i == 2) && (PlayerUpgrade.GetUpgrade ((int)PlayerUpgrade.upgradeFlags.backCannonDouble) != 0))
			Player.instance.weapon[i + 1].SetActive (true);
		Player.instance.weapon[i].SetActive (true);
	}
	
	public static void  DisableWeapon (int i)
	{
		if ((i == 2) && (PlayerUpgrade.GetUpgrade ((int)PlayerUpgrade.upgradeFlags.backCannonDouble) != 0))
			Player.instance.weapon[i + 1].SetActive (false);
		Player.instance.weapon[i].SetActive (false);
	}
	
	public static bool IsAlive ()
	{
		// The player counts as alive exactly while the ship pivot is active in the hierarchy.
		return Player.instance.shipPivot.gameObject.activeInHierarchy;
	}
	
	public static void  SetPos (float x, float y, float z)
	{
		Player.instance.transform.position = new Vector3 (x, y, z);
	}
	
	public static void  SetPos (Vector3 pos)
	{
		Player.instance.transform.position = pos;
	}
	
	public static void  SetRotation (Quaternion r)
	{
		Player.instance.shipPivot.rotation = r;
	}

	public static void SetThrottle (float val)
	{
		Player.instance.flyPlayer.SetThrottle (val);
	}
	
	public static float GetThrottle ()
	{
		return Player.instance.flyPlayer.GetThrottle ();
	}
	
	public static void FaceTowardPosition(Vector3 pos)
	{
		Player.instance.flyPlayer.FaceTowardPosition (pos);
	}
	
	public static void FaceTowardPosition(Vector3 pos, float faceSpeed)
	{
		Player.instance.flyPlayer.FaceTowardPosition (pos, faceSpeed);
	}
	
	public static Vector3 Pos ()
	{
		return Player.instance.transform.position;
	}
	
	public static Quaternion Rotation ()
	{
		return Player.instance.shipPivot.rotation;
	}
	
	public static Vector3 Forward ()
	{
		return Player.instance.shipPivot.forward;
	}
	
	public static Vector3 Up ()
	{
		return Player.instance.shipPivot.up;
	}
	
	public static GameObject Pivot ()
	{
		return Player.instance.shipPivot.gameObject;
	}
	
	public static Quaternion Rot ()
	{
		return Player.instance.shipPivot.rotation;
	}
	
	public static Vector3 Right ()
	{
		return Player.instance.shipPivot.right;
	}
	
	public static void  WarpSpeed (float s)
	{
		// Unlike SetSpeed, this stores the value unclamped, so it can exceed 1.
		speedPercent = s;
	}
	
	public static void  SetSpeed (float s)
	{
		speedPercent = Mathf.Clamp (s, 0f, 1f);
	}
	
	public static float GetSpeed ()
	{
		return speedPercent;
	}
	
	public static float GetCurrentSpeed ()
	{
		return Player.instance.flyPlayer.GetCurrentSpeed ();
	}
	
	public static float GetCurrentSpeedPercent ()
	{
		// Gives the current speed as a fraction of maxSpeed: 50 out of 200 gives 0.25.
		return Player.instance.flyPlayer.GetCurrentSpeed () / Player.instance.flyPlayer.maxSpeed;
	}
	
	public static float GetMaxSpeed ()
	{
		return Player.instance.flyPlayer.maxSpeed;
	}
	
	public static void  SetAutoSpeed (bool val)
	{
		Player.instance.flyPlayer.autoSpeed = val;
	}
	
	public static int GetLocation ()
	{
		return LocationsManager.GetCurrentID ();
	}
	
	public static void  AddCollectible (CollectibleType type)
	{
		switch (type)
		{
		case CollectibleType.powerCell:
			AddShield (100);
			Voice.Play ("u Shield regenerated");
			break;
		case CollectibleType.Rockets:
			// Adds six rockets; SetRockets caps the total at maxRockets.
			SetRockets (GetRockets () + 6);
			break;
		}
	}
	
	public static void  AddShield (object val)
	{
		Player.instance.shipPivot.gameObject.SendMessage ("ShieldRegenerate", val);
	}
	
	public static int GetShield ()
	{
		return ((Hull_Player) Player.instance.shipPivot.gameObject.GetComponent (typeof(Hull_Player))).GetShield ();
	}
	
	public static void  Flash ()
	{
		Player.instance.SendMessage ("FlashBlue", 0.5f);
	}
	
	public static void  Dock ()
	{
		// Docking only once; each dock also zeroes the throttle.
		if (Player.docked)
			return;
		Player.docked = true;
		Player.SetThrottle (0);
	}
	
	public static void  Undock ()
	{
		if (Player.docked)
			Player.instance.UndockInternal ();
	}
	
	public virtual void  UndockInternal ()
	{
		StartCoroutine (UndockInternal2 ());
	}
	
	public virtual IEnumerator  UndockInternal2 ()
	{
		// docked stays true during these 4 s, so Dock does nothing until they pass.
		yield return new WaitForSeconds (4f);
		
		Player.docked = false;
	}
	
	public static void  TurnOn ()
	{
		Player.turn = true;
	}
	
	public static void  TurnOff ()
	{
		Player.turn = false;
	}
	
	public static bool CanTurn ()
	{
		return Player.turn;
	}
	
	public virtual void  TurnOnLocal ()
	{
		// Instance counterparts of TurnOn and TurnOff that set the same static flag.
		Player.turn = true;
	}
	
	public virtual void  TurnOffLocal ()
	{
		Player.turn = false;
	}
	
	/// <summary>
	/// Solves |target + t·velocity − start| = missileSpeed·t as a·t² + b·t + c = 0. For example,
	/// start at the origin, target (100, 0, 0), velocity (0, 10, 0) and speed 20 give a = −300, b =
	/// 0, c = 10000, and t ≈ 5.77. That yields an aim point of (100, 57.7, 0).
	/// </summary>
	public static Vector3 PredictTarget (Vector3 startPosition, Vector3 target, Vector3 velocity, float missileSpeed)
	{
		float t = 0f;
		float a = velocity.sqrMagnitude - (missileSpeed * missileSpeed);
		float b = (2 * Vector3.Dot (velocity, target - startPosition));
		float c = (target - startPosition).sqrMagnitude;
		float d = (b * b) - (4 * a * c);
		if ((d > 0)) {
			// Tries the first root and falls back to the other when the first is negative.
			t = (-b - Mathf.Sqrt (d)) / (2 * a);
			if ((t < 0))
				t = (-b + Mathf.Sqrt (d)) / (2 * a);
		}
		// With no positive time, either because the discriminant is not positive or both roots are
		// negative, the current target position is returned.
		return t <= 0 ? target : target + t * velocity;
	}
}
