/*
 * Picks the next scene from the HeadsetMessage preference: 1 shows the 2D scene and heads for the
 * game, any other value shows the 3D scene, turns VR mode off and heads for the main menu, each
 * after five seconds and a half-second fade.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HeadsetMessage : MonoBehaviour
{
	public GameObject scene2D;
	public GameObject scene3D;
	public HorizontalAngle horizontalAngle;

	public virtual void  Start()
	{
		if(PlayerPrefs.GetInt("HeadsetMessage") == 1){
			PutOn ();
		} else {
			TakeOff ();
		}
	}
	
	public virtual IEnumerator  StartGame( bool gameOrMenu  )
	{
		yield return new WaitForSeconds(5f);
	
		
		FadeInOut.Out(0.5f);
		yield return new WaitForSeconds(0.49f);
		LoadingLevel.LoadLevel(gameOrMenu ? LoadingLevel.levelStartGame : LoadingLevel.levelMainMenu, false, 0.5f);
	}
	
	// Don't put on the headset
	public virtual void  TakeOff (){
		scene2D.SetActive(false);
		scene3D.SetActive(true);
		StartCoroutine(StartGame(false));
		Player.SetVRMode(false);
	}
	
	// Put on the headset
	public virtual void  PutOn (){
		scene2D.SetActive(true);
		scene3D.SetActive(false);
		StartCoroutine(StartGame(true));
	}
}
