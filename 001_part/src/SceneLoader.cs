/*
 * After one frame loads space, or LoadingLevel.levelBackFromMission when currentMissionIndex is
 * negative.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class SceneLoader : MonoBehaviour
{
	public IEnumerator Start () {
		yield return null;
		string scene = "space";
		if(Profile.currentMissionIndex < 0) 
		    scene = LoadingLevel.levelBackFromMission;
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
	}
}
