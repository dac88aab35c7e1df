/*
 * Drives the mission menu by showing or hiding the modes panel, the briefing, and the trial and
 * first-time screens, tracking the selected game mode, and leaving the scene through a fade. When
 * Profile.gameMode is 1 at start, it opens the story mode and then the briefing of the current
 * mission. Opening a briefing sets dontHideModes, so the next HideModes call returns once without
 * hiding anything.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class MenuControl : MonoBehaviour {
	
	public ModesControl modesControl;
	public GameObject briefing;
	public GameObject trialScreen;
	public GameObject firsttimeScreen;
		
	private bool exiting;
	private eGameModes currentMode;
	private bool dontHideModes;
	
	public MenuControl () {
		currentMode = eGameModes.none;
	}
	
	public virtual void Awake () {
		modesControl.gameObject.SetActive(Profile.ShowMissionsInMenu());
		briefing.SetActive(false);
		trialScreen.SetActive(false);
	}
	
	public virtual void Start () {
		MusicManager.Menu();
		
		if( Profile.gameMode == 1 ){
			StartCoroutine( DisplayNextMission() );
		}
		
		FadeInOut.In(0.5f);
	}
	
	private IEnumerator DisplayNextMission(){
		dontHideModes = false;
		
		currentMode = eGameModes.story;
		modesControl.modes[0].SetActive(false);
		
		yield return null;
		
		modesControl.modes[(int)currentMode].SetActive(true);
		
		StartBriefing(Profile.currentMissionIndex);
	}
	
	public virtual void StartPilot (){
		
		// The first-time screen appears only once while the game is locked, because TrialMsg is
		// set to 1 and later calls open the modes panel instead.
		if( PlayerPrefs.GetInt("TrialMsg") == 0 && !Profile.IsGameUnlocked() ){
			firsttimeScreen.SetActive(true);
			PlayerPrefs.SetInt("TrialMsg",1);
			
		}else{
			
			modesControl.gameObject.SetActive(true);
			briefing.SetActive(false);
			trialScreen.SetActive(false);
			firsttimeScreen.SetActive(false);
			
			modesControl.modes[(int)currentMode].SetActive(true);
		}
	}
	
	public virtual void StartBriefing(int missionIdx){
		// While the game is locked, mission indices from 3 onward show the trial screen, so only
		// indices 0 to 2 open the briefing.
		if( missionIdx >= 3 && !Profile.IsGameUnlocked() ){
			trialScreen.SetActive(true);
			
		}else{
			dontHideModes = true;
			modesControl.gameObject.SetActive(false);
			briefing.SetActive(true);
			Profile.currentMissionIndex = missionIdx;
			briefing.SendMessage("Prepare");
		}
	}
	
	
	public virtual void OnExitClick () {
		// Guards against repeated clicks during the half-second fade and level load.
		if( exiting ) {
			return ;
		}
		
		exiting = true;
		PlayerPrefs.SetInt("HeadsetMessage",0);
		FadeInOut.Out(0.5f);
		
		if (Player.VR) {
			LoadingLevel.LoadLevel(LoadingLevel.levelHeadsetScreen, false, 0.5f);
		} else {
			LoadingLevel.LoadLevel(LoadingLevel.levelMainMenu, false, 0.5f);
		}
	}
	
	public virtual void HideModes(){
		if( dontHideModes ){
			dontHideModes = false;
			return;
		}
		
		if( modesControl == null || modesControl.modes[(int)currentMode] == null ){
			return ;
		}
		
		modesControl.modes[(int)currentMode].SetActive(false);
	}
	
	public virtual void OnModeChanged ( int mode ) {
		currentMode = (eGameModes)mode;
		Profile.gameMode = mode;
	}
}
