/*
 * Registers itself as the static instance in Awake, passes the loaded mission object through
 * SetObject, then stays hidden until Show reactivates it.
 */
using UnityEngine;

[System.Serializable]
public class ButtonEnd : MonoBehaviour {
	[System.NonSerialized]
	static private ButtonEnd instance;

	public void Awake() {
		instance = this;
	}
	
	public void Start () {
		if(MissionLoader.missionObject) {
			SendMessage("SetObject", MissionLoader.missionObject);
		}
		gameObject.SetActive(false);
	}

	static public void Show() {
		instance.gameObject.SetActive(true);
	}
}
