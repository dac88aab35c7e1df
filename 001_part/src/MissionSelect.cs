/*
 * Maps play-order indices to mission numbers through a fixed table and advances the unlocked range
 * held in Profile.
 */
using UnityEngine;

[System.Serializable]
public class MissionSelect : MonoBehaviour {
		
	public MissionSelect () {}
	
	private static int[] missionNumber = new int[]{1,15,2,3,16,4,11,5,6,17,7,18,8,14,10,9};
	
	public virtual void StartMission(int i){
		Profile.currentMissionIndex = i;
	} 
	
	

	/// <summary>
	/// Returns the first index holding the given number, or -1 if none does: GetMissionIndex(15) is
	/// 1, and GetMissionNumber(1) is 15.
	/// </summary>
	public static int GetMissionIndex(int mission){		
		int results = 0;
		for( int i = 0; i < missionNumber.Length; i++ ){			
			if( missionNumber[i] == mission ){
				results=i;
				break;
			}else{
				results=-1;
			}
		}
		return results;
	}

	
	/// <summary>
	/// Indices outside the table give -1.
	/// </summary>
	public static int GetMissionNumber(int idx){
		int results = 0;
		if( idx >= 0 && idx < missionNumber.Length ){
			results = missionNumber[idx];
		}else{
			results = -1;
		}
		return results;
	}


	
	public static void ActivateNextMission(){
		Profile.currentMissionIndex++;
		if( Profile.currentMissionIndex >= Profile.maxMission ) {
			Profile.maxMission = Profile.currentMissionIndex+1;
		}
		ValidateMaxMission();
		MissionCheckpoint.Clear();
	}
	
	
	public static void ValidateMaxMission(){
		// For example, starting from index 15, ActivateNextMission reaches index 16 and maxMission
		// 17; clamping brings them back to 15 and 16.
		Profile.maxMission = Mathf.Clamp(Profile.maxMission,1, missionNumber.Length);
		Profile.currentMissionIndex = Mathf.Clamp(Profile.currentMissionIndex, 0, Profile.maxMission-1);
	}
	
	public virtual void ActivateAllMissions(){
		Profile.maxMission = 16;
	}

}
