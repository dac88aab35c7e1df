using UnityEngine;
using System.Collections;

[System.Serializable]
public class StartApplication : MonoBehaviour {
	
	public GameObject loadingText;
	public GameObject steamNotInitializedWindow;
	
	public StartApplication () {
	}
	
	public virtual void Awake () {
		// AntiCheat is set up first, in Awake, before any other Start runs.
		AntiCheat.Initialize();
		
		// Avoid screen to sleep
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	public virtual IEnumerator Start () {
		// Wait a frame to initialize optional platforms		
		yield return null;
		
		// With Steam required but not ready, loading stops here and the player can only quit from
		// the window.
		if (Platform.steam && !SteamManager.Initialized) {
			// Here is when the app waits for the player to authenticate with steam
			
			loadingText.SetActive(false);
			steamNotInitializedWindow.SetActive(true);
			
			yield break;
		}
		
		// Wait some frames to avoid load the level too quickly and whow a black screen
		int i = 0;
		while(i < 10) {
			yield return null;
			i++;
		}
		
		// The Oculus build always enters VR and skips both cloud save and the main menu.
		if (Platform.oculus) {
			Player.SetVRMode(true);
			LoadingLevel.LoadLevel(LoadingLevel.levelStartGame, false, 0.5f);
		} else if (CloudSave_Game.IsCloudEnabled()) {
			LoadingLevel.LoadLevel(CloudSave_Config.cloudSaveSceneName, false, 0.5f);
		} else {
			LoadingLevel.LoadLevel(LoadingLevel.levelMainMenu, false, 0.5f);	
		}		
	}

	public virtual void OnClickConfirmSteamNotInitialized () {
		// Exit application if steam login fails
		Application.Quit();
	}
}
