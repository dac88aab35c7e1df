/*
 * Draws a full-screen black overlay whose alpha ramps over a set duration, from one persistent
 * object reached through In and Out. OnGUI recomputes the alpha each frame from elapsed time
 * unless a fixed progress was set.
 */
using UnityEngine;



[System.Serializable]
public class FadeInOut : MonoBehaviour
{
	Texture2D theTexture; 
	float StartTime = -2.0f;
	float duration;
	Color color;
	bool isActive = false;
	bool fadeIn = false;
	/// <summary>
	/// A negative value means progress comes from the clock; a value from 0 to 1 fixes it.
	/// </summary>
	float constVal = -1.0f;
	[System.NonSerialized]
	static FadeInOut instance;

	/// <summary>
	/// The full-screen fade that menus, loading and missions call: one object that outlives
	/// scene loads, made on first use.
	/// </summary>
	static FadeInOut Shared () {
		if (!instance) {
			instance = new GameObject("FadeInOut").AddComponent<FadeInOut>();
			DontDestroyOnLoad(instance.gameObject);
		}
		return instance;
	}

	public static void In (float dur) {
		Shared().FadeIn(dur);
	}

	public static void Out (float dur) {
		Shared().FadeOut(dur);
	}

	public void Start () {
		theTexture = new Texture2D(1,1);
	}

	public void FadeIn (float dur) {
		// FadeOut resets the timer and colour; only the direction then changes.
		FadeOut (dur);
		fadeIn = true;
		constVal = -1.0f;
	}

	public void FadeOut (float dur) {
		StartTime = Time.time;
		duration = dur;
		color = Color.black;
		isActive = true;
		fadeIn = false;
		constVal = -1.0f;
	}

	/// <summary>
	/// Both start methods reset this to -1, so call it after them.
	/// </summary>
	public void SetFadeConstVal (float val) {
		constVal = val;
	}


	public void OnGUI() {
		if(isActive)	{
			if ((Time.time - StartTime) > duration)
					isActive = false;
			else {

				// Example: fading in over 2 s, at 0.5 s t is 0.25 and alpha is 0.75; a
				// non-positive duration jumps straight to t = 1.
				if (fadeIn)
			 	 	color.a = Mathf.Lerp(1.0f, 0, (constVal < 0) ? ((duration <= 0) ? 1.0f : ((Time.time - StartTime) / duration)) : constVal);
				else
			 	 	color.a = Mathf.Lerp(0, 1.0f, (constVal < 0) ? ((duration <= 0) ? 1.0f : ((Time.time - StartTime) / duration)) : constVal);

				theTexture.SetPixel(0, 0, color);
				theTexture.Apply();
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), theTexture);
	    	}
		}
	}
}
