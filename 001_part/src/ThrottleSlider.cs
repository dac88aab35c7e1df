/*
 * Draws the throttle as a square on a vertical slider and sets the throttle from where the pointer
 * hits it.
 */
using UnityEngine;

[System.Serializable]
public class ThrottleSlider : MonoBehaviour 
{
	public Transform square;
	public float margin = 0.2f;

public virtual void  Start (){
	square.parent = this.transform;
	UpdateSlider ();
}

public virtual void  UpdateSlider (){
	if ( square == null ) return;
	var p = square.localPosition;
	p.x = 0;
	// Maps throttle 0 to 1 onto local y from -0.5+margin/2 to 0.5-margin/2.
	p.y = -0.5f + margin / 2 + Player.GetThrottle() * ( 1-margin );
	p.z = -0.01f;
	square.localPosition = p;
}

public virtual void  Down (){
	Process();
}

public virtual void  Click (){
	Process();
}

public virtual void  MoveSlider (){
	Process();
}

public virtual void  Process (){
	square.position = MUI_Input_Multi.MUIHitPoint;
	var p = square.localPosition;
	p.y = Mathf.Clamp ( p.y, -0.5f + margin/2, ( 0.5f - margin / 2 ) );
	// Inverse mapping: with margin 0.2, y is clamped to ±0.4, and y 0 gives (0+0.5-0.1)/0.8 = 0.5.
	Player.SetThrottle ( ( p.y + 0.5f - margin / 2 ) / ( 1 - margin ) );
}

public virtual void  Main () {}
}
