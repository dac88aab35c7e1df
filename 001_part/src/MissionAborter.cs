/*
 * Aborts the current mission only once: it sets the mission index to -1, fades out over one
 * second, then loads the sceneLoader scene.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class MissionAborter : MonoBehaviour {
	
	bool busy = false;
	
	public MissionAborter () {
	}
	
	public virtual IEnumerator AbortMission () {
		if( busy )
			yield break;
		
		busy = true;
		
		Profile.currentMissionIndex = -1;
		
		FadeInOut.Out(1); yield return new WaitForSeconds(1);
		
		UnityEngine.SceneManagement.SceneManager.LoadScene( "sceneLoader" );
	}
}
