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
		bool _debug = false;
		
		// An uninitialized profile means the scene was started directly, so the mission number
		// from the inspector is used.
		if( !Profile.initialized ){
			Profile.currentMissionIndex = MissionSelect.GetMissionIndex(mission);
			_debug = true;
		}
		
		// A checkpoint saved for a different mission is dropped before loading.
		if( !MissionCheckpoint.HasCurrentMission() ){
			MissionCheckpoint.Clear();
		}
		
		int _mission = (_debug)? mission: MissionSelect.GetMissionNumber(Profile.currentMissionIndex);
		
		// The prefab path is "Missions/Mission" followed by the number; mission 15 loads
		// "Missions/Mission15".
		UnityEngine.Object _missionObj = Resources.Load("Missions/Mission" + _mission);
		
		if( !_missionObj ){
			Debug.LogError("Mission not found: Missions/Mission" + _mission );
			return ;
		}
		
		missionObject = UnityEngine.Object.Instantiate(_missionObj) as GameObject;
	}
}
