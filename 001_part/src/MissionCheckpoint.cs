/*
 * Keeps the checkpoint as the static index of the mission it belongs to, with -1 meaning none, so
 * it outlives scene loads; Load and GetSave set and read that raw value. SetCheckpoint needs an
 * instance set in Awake, because it shows the info text for four seconds and then saves the
 * profile.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class MissionCheckpoint : MonoBehaviour {
	
	public int mission;
	
	public TextMesh infoText;
	
	[NonSerialized]
	public static MissionCheckpoint instance;
	[NonSerialized]
	public static int missionIdx = -1;
	
	public MissionCheckpoint () {
	}
	

	public virtual void Awake () {
		instance = this;
	}
		
	public virtual void Start () {
		// When a scene is started directly, without an initialized profile, it takes its index
		// from the inspector mission number; otherwise the number follows the stored index.
		if( !Profile.initialized ){
			missionIdx = MissionSelect.GetMissionIndex(mission);
			Debug.Log("MissionCheckpoint: Profile not initialized");
		} else{
			mission = MissionSelect.GetMissionNumber(missionIdx);
		}
		
		if( infoText ){
			infoText.gameObject.SetActive(false);
		}
	}
	
	// Checkpoints
	
	public static bool HasCheckpoint(){
		return missionIdx > -1;
	}
	
	public static bool HasCurrentMission(){
		return Profile.currentMissionIndex == missionIdx;
	}
	
	public static void SetCheckpoint(){
		missionIdx = Profile.currentMissionIndex;
		
		instance.ShowCheckpointSet();
		
		Profile.Save();
	}
	
	public static void Clear(){
		missionIdx = -1;
	}
	
	public static void Load( int value ){
		missionIdx = value;
	}
	
	public static int GetSave(){
		return missionIdx;
	}
	
	public virtual void ShowCheckpointSet () {
		StartCoroutine( Co_ShowCheckpointSet() );
	}
	
	public virtual IEnumerator Co_ShowCheckpointSet () {
		infoText.gameObject.SetActive(true);
		
		infoText.gameObject.SendMessage("OpenAnimation");
		
		yield return new WaitForSeconds(4);
		
		infoText.gameObject.SendMessage("CloseAnimation");
	}
	
}
