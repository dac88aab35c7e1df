/*
 * Loads scenes through shared static settings. LoadLevel stores the target, fade and callback,
 * then either loads the target directly or opens the loading scene first. In the loading scene,
 * this component's Update starts the background load of the stored target and feeds its progress
 * to the bar material. OnDestroy runs when the loading scene is replaced; it fades in and fires
 * the callback once.
 */
using UnityEngine;
using Boo.Lang;


[System.Serializable]
public class LoadingLevel : MonoBehaviour
{
	[System.NonSerialized]
	public static string levelStart = "start";
	[System.NonSerialized]
	public static string levelMainMenu = "mainmenu";
	[System.NonSerialized]
	public static string levelLoading = "loading";
	[System.NonSerialized]
	public static string levelStartGame = "StartGame";
	[System.NonSerialized]
	public static string levelHeadsetScreen = "vrheadset";
	[System.NonSerialized]
	public static string levelSpaceBattle = "SpaceBattle";
	[System.NonSerialized]
	public static string levelBackFromMission = levelStartGame;


	// static params
	[System.NonSerialized]
	static private string levelToLoad = "";
	[System.NonSerialized]
	static private bool loadAsync = false;
	[System.NonSerialized]
	static private float fadeIn = 0f;
	[System.NonSerialized]
	static private ICallable callbackLoaded = null;

	public GameObject progressGroup;
	public GameObject progressBar;

	private bool loading = false;
	private AsyncOperation asyncOp;
	private Renderer progressBarRend = null;
	
	///////////////////////////////
	static public void LoadLevel(string level, bool async, float fadein)
	{
		LoadLevel (level, async, fadein, null, false);
	}
	///////////////////////////////
	static public void LoadLevel(string level, bool async, float fadein, ICallable callback)
	{
		LoadLevel (level, async, fadein, callback, false);
	}
	///////////////////////////////
	static public void LoadLevel(string level, bool async, float fadein, ICallable callback, bool backFromMultiplayer)
	{
		// These statics outlive the scene change, and the loading scene's instance reads them in
		// Start, Update and OnDestroy.
		levelToLoad = level;
		loadAsync = async;
		fadeIn = fadein;
		callbackLoaded = callback;

		
		if (loadAsync)
			UnityEngine.SceneManagement.SceneManager.LoadScene(levelLoading);
		else {
			UnityEngine.SceneManagement.SceneManager.LoadScene(levelToLoad);
			
			// Without the loading scene, the fade and callback are issued right away, and the
			// callback is cleared so it runs once.
			if ( fadeIn > 0f )
				FadeInOut.In(fadeIn);
			
			if (callbackLoaded != null) {
				callbackLoaded.Call (new object[]{});
				callbackLoaded = null;
			}
		}
	}
	
	///////////////////////////////
	public virtual void  Start()
	{
		progressBarRend = progressBar.GetComponent<Renderer>();

		if (!loadAsync && progressGroup)
			progressGroup.SetActive(false);
	}
	
	//////////////////////////////
	public virtual void  Update()
	{
		// Starts the load only on the first frame; with loadAsync false it loads the target
		// directly.
		if (!loading)
		{
			loading = true;
			if (loadAsync)
				asyncOp = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(levelToLoad);
			else
				UnityEngine.SceneManagement.SceneManager.LoadScene(levelToLoad);
		}
		
		// Each frame, the progress goes to the shader's _ProgressPos property.
		if ( asyncOp != null && progressBar) 
			progressBarRend.material.SetFloat("_ProgressPos", asyncOp.progress);	
	}
	
	//////////////////////////////
	public virtual void  OnDestroy()
	{
		if ( loadAsync && fadeIn > 0f )
			FadeInOut.In(fadeIn);
		
		if (callbackLoaded != null) {
			callbackLoaded.Call (new object[]{});
			callbackLoaded = null;
		}
	}
}
