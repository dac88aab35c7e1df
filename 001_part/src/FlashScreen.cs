/*
 * Draws a full-screen tinted overlay in OnGUI from a 1x1 texture whose alpha changes over time.
 * The color Flash methods fade a color from opaque to clear over the given duration.
 * FlashJumpStart fades black in and then holds it, and FlashJumpEnd fades black out. While jump is
 * nonzero it takes priority over a color flash.
 */
using UnityEngine;

public class FlashScreen : MonoBehaviour {

	Texture2D theTexture;
	float StartTime;
	float duration;
	Color color;
	bool isActive;
	/// <summary>
	/// Jump phase: 0 none, 1 fading black in, 2 holding black, 3 fading black out.
	/// </summary>
	int jump;
	
//	-----------------------------------------------------
	public FlashScreen() {
		StartTime = -2;
	}
	
	public virtual void Start () {
		theTexture = new Texture2D(1,1);
	}
	
//	-----------------------------------------------------
	public virtual void FlashWhite(float dur){
		Debug.Log("White");
		Flash(dur);
		color = Color.white;
	}
	
	public virtual void FlashJumpStart(float dur){
		color = Color.black;
		StartTime = Time.time;
		jump = 1;
		duration = dur;
		isActive = false;
	}
	
	public virtual void FlashJumpEnd(float dur){
		StartTime = Time.time;
		color = Color.black;
		jump = 3;
		duration = dur;
		isActive = false;
	}
	
	public virtual void FlashRed(float dur){
		Flash(dur);
		color = Color.red;
	}
	
	public virtual void FlashBlue(float dur){
		Flash(dur);
		color = new Color(0.4f,0.8f,1);
	}
	
	public virtual void FlashGreen(float dur){
		Flash(dur);
		color = Color.green;
	}
	
	public virtual void FlashYellow(float dur){
		Flash(dur);
		color = Color.yellow;
	}
	
	public virtual void Flash(float dur){
		StartTime = Time.time;
		duration = dur;
		isActive = true;
	}
	
	public virtual void OnGUI () {
		if (jump==1) {
			if ((Time.time-StartTime) > duration ) jump = 2;
			// Alpha is elapsed time over duration, so 0.5 s into a 1 s jump the overlay is half
			// black. Lerp clamps the factor at 1 once the duration has passed.
			color.a = Mathf.Lerp( 0, 1.0f, (Time.time-StartTime)/duration );
			
			theTexture.SetPixel(0,0,color);
			theTexture.Apply();
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), theTexture);
		} else if (jump==2) {
			// Phase 2 has no end of its own and lasts until a jump call changes the phase.
			color.a = 1;
			theTexture.SetPixel(0,0,color);
			theTexture.Apply();
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), theTexture);
		}else if (jump==3) {
			if ((Time.time-StartTime) > duration ) jump = 0;
			color.a = Mathf.Lerp( 1, 0.0f, (Time.time-StartTime)/duration );
			theTexture.SetPixel(0,0,color);
			theTexture.Apply();
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), theTexture);
		} else if (isActive) {
			if ((Time.time-StartTime) > duration ) isActive = false;
			color.a = Mathf.Lerp( 1, 0.0f, (Time.time-StartTime)/duration );
			theTexture.SetPixel(0,0,color);
			theTexture.Apply();
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), theTexture);
		}
    }

} //class
