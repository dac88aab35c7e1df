/*
 * Instantiates the current mission's prefab from Resources during Awake and keeps it in
 * missionObject; for example, mission 15 loads Missions/Mission15. Without an initialized profile,
 * the inspector number is used. A checkpoint belonging to another mission is cleared, and a
 * missing prefab logs an error.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MissionLoader : MonoBehaviour {
	
	public int mission = 1;
	
	[NonSerialized]
	public static GameObject missionObject;
	
	public MissionLoader () {
		
	}
	
	public virtual void Awake () {
		bool startedDirectly = false;
		
		if( !Profile.initialized ){
			Profile.currentMissionIndex = MissionSelect.GetMissionIndex(mission);
			startedDirectly = true;
		}
		
		if( !MissionCheckpoint.HasCurrentMission() ){
			MissionCheckpoint.Clear();
		}
		
		int missionNumber = (startedDirectly)? mission: MissionSelect.GetMissionNumber(Profile.currentMissionIndex);
		
		UnityEngine.Object missionPrefab = Resources.Load("Missions/Mission" + missionNumber);
		
		if( !missionPrefab ){
			Debug.LogError("Mission not found: Missions/Mission" + missionNumber );
			return ;
		}
		
		missionObject = UnityEngine.Object.Instantiate(missionPrefab) as GameObject;
	}
}
