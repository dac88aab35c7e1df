/*
 * Runs the same timed flash and black fade logic, but writes the color into the _Color property of
 * a renderer's material in Update. The renderer is turned on when a fade or flash starts and off
 * when a color flash or the fade out ends. Awake turns the renderer off and then starts a 1.5
 * second fade out of black.
 */
using UnityEngine;

public class FlashSpace : MonoBehaviour {
	public Renderer _renderer;
	Material mat;
	float StartTime;
	float duration;
	Color color;
	bool isActive;
	int jump;
	
//	-----------------------------------------------------
	public FlashSpace() {
		StartTime = -2;
	}
	
	public virtual void Awake () {
		if (!_renderer) Debug.LogError("No flash scren in "+gameObject.name);
		// Reading .material gives this renderer its own material instance, so color changes do not
		// reach other objects that share the material.
		mat = _renderer.material;
		_renderer.enabled = false;
		FlashJumpEnd(1.5f);
	}

//	-----------------------------------------------------
	public virtual void FlashWhite(float dur){
		Flash(dur);
		color = Color.white;
	}
	
	public virtual void FlashJumpStart(float dur){
		color = Color.black;
		StartTime = Time.time;
		jump = 1;
		duration = dur;
		isActive = false;
		_renderer.enabled = true;
	}
	
	public virtual void FlashJumpEnd(float dur){
		StartTime = Time.time;
		color = Color.black;
		jump = 3;
		duration = dur;
		isActive = false;
		_renderer.enabled = true;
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
		_renderer.enabled = true;
	}
	
	public virtual void Update () {
		if (jump==1) {
			if ((Time.time-StartTime) > duration ) jump = 2;
			color.a = Mathf.Lerp( 0, 1.0f, (Time.time-StartTime)/duration );
			mat.SetColor("_Color", color);
		} else if (jump==2) {
			// Holding black keeps the renderer on until FlashJumpEnd or another call changes the
			// phase.
			color.a = 1;
			mat.SetColor("_Color", color);
		}else if (jump==3) {
			// After the duration the renderer is turned off, so a fully clear surface is not left
			// drawing.
			if ((Time.time-StartTime) > duration ) {
				jump = 0;
				_renderer.enabled = false;
			}
			color.a = Mathf.Lerp( 1, 0.0f, (Time.time-StartTime)/duration );
			mat.SetColor("_Color", color);
		} else if (isActive) {
			if ((Time.time-StartTime) > duration ) {
				isActive = false;
				_renderer.enabled = false;
			}
			color.a = Mathf.Lerp( 1, 0.0f, (Time.time-StartTime)/duration );
			mat.SetColor("_Color", color);
		}
    }   

} //class
