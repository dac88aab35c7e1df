/*
 * Every frame, places child i on a circle of the given radius in the XZ plane and turns it towards
 * the centre.
 */
using UnityEngine;

[System.Serializable]
public class Tools_PlaceOnRing : MonoBehaviour 
{
public float angle = 0;
public float radius = 1;
public bool reverseY = false;

public virtual void  Start (){
	
}

public virtual void  Update (){
	for ( var i = 0; i < this.transform.childCount; i++ ) {
		// Child i sits at angle times i degrees: with angle 90, child 1 lands at (radius, 0, 0).
		var a = angle * i * Mathf.Deg2Rad;
		var s = this.transform.GetChild( i );
		var x = radius * Mathf.Sin( a );
		var z = radius * Mathf.Cos( a );
		s.localPosition = new Vector3( x, 0, z );
		s.LookAt ( this.transform.position );
		// Adds 180 degrees of yaw so the child faces outward instead.
		if ( reverseY ) {
			var y = s.localEulerAngles.y + 180;
			var ea = s.localEulerAngles;
			ea.y = y;
			s.localEulerAngles = ea;
		}
	}
}

public virtual void  Main () {}
}
