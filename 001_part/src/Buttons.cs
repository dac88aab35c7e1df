/*
 * Holds four fire flags that last one frame: PressKey or joystick polling raises them, LateUpdate
 * clears them all, and GetFireButton reads them unless locked.
 */
using UnityEngine;

[System.Serializable]
public class Buttons : MonoBehaviour {
	[System.NonSerialized]
	static public bool locked;
	[System.NonSerialized]
	static public bool[] fireButton;
	[System.NonSerialized]
	static public Buttons instance;


	/// <summary>
	/// Negative indices return false; indices of 4 or more fall outside the four-entry array and
	/// throw.
	/// </summary>
	static public bool GetFireButton (int i) {
		if(i < 0) return false;
		return !locked && fireButton[i];
	}

	public void PressKey (int i) {
		//For VR mod it is not correct but usually works
		if(i == (int)Button.PRIMARY && Player.lookBehind) i = (int)Button.LOOK_BEHIND;
		fireButton[i] = true;
	}

	static public void ActiveKey(int i) {
		instance.PressKey(i);
	}

	public void Awake () {
		instance = this;
		locked = false;
		fireButton = new bool[4];
	}

	public void Start () {
		locked=false;
	}

	public void Update () {
		// Polls only in VR with a joystick; while looking behind, the primary key sets the
		// look-behind flag instead, as PressKey does.
		if(Player.VR && Player.useJoystick) {
			if(Player.lookBehind) fireButton[(int)Button.LOOK_BEHIND] = Input.GetKey(MUI_data.GetButton(eSettingsButtons.firePrimary));
			else fireButton[(int)Button.PRIMARY] = Input.GetKey(MUI_data.GetButton(eSettingsButtons.firePrimary));
			fireButton[(int)Button.SECONDARY] = Input.GetKey(MUI_data.GetButton(eSettingsButtons.fireSecondary));
		}
	}

	public void LateUpdate () {
		for(int i = 0; i < fireButton.Length; i++) fireButton[i] = false;
	}

	public void LockButtons() {
		locked = true;
	}

	public void UnlockButtons() {
		locked = false;
	}
}
