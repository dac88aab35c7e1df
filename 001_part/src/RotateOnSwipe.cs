/*
 * Rotates objectToRotate by the drag of the first finger, doing nothing while that finger is not
 * down.
 */
using UnityEngine;

[System.Serializable]
public class RotateOnSwipe : MonoBehaviour {
	
	public Transform objectToRotate;
	public float speed = 1;
	private Vector3 lastPos;
	
	public void Update () {
		Vector2 vec2 = Vector2.zero;
        int finger = MUI_Input_Multi.TouchIndexFromFinger(0);
        if(finger == -1) return;
		Vector2 touchDeltaPosition = Input.touches[finger].deltaPosition;
		// Vertical drag turns about x and horizontal drag about negative y; the two angles are
		// written back in separate steps.
		vec2.x = touchDeltaPosition.y;
		vec2.y = -touchDeltaPosition.x;
       
		Vector3 angles = objectToRotate.localEulerAngles;
		angles.x += vec2.x * (Time.deltaTime * speed);
		objectToRotate.localEulerAngles = angles;
		angles = objectToRotate.localEulerAngles;
		angles.y += vec2.y * (Time.deltaTime * speed);
		objectToRotate.localEulerAngles = angles;
	}
}
