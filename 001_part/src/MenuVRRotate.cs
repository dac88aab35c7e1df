/*
 * Keeps this object on a horizontal circle around the world origin, facing one of four quarter
 * turns, and moves it a quarter when the head's yaw crosses into a new quarter. Awake sets the
 * radius from the head distance and snaps into place. Update picks the new quarter, and
 * FixedUpdate eases position and yaw toward it until Update finds the yaw within two degrees.
 * DisableRotation and EnableRotation pause or resume both.
 */
using UnityEngine;


[System.Serializable]
public class MenuVRRotate : MonoBehaviour
{
	public Transform head;
	
	private float dist;
	private float currentAngle;
	private Vector3 destPosition;
	
	private float speed;
	
	private bool moving;
	private bool useRotation;
	
	//////////////////////////
	public MenuVRRotate()
	{
		speed = 3.0f;
		useRotation = true;
	}
	
	//////////////////////////
	public virtual void  Awake()
	{
		dist = (head.position - transform.position).magnitude;
		// Snapped to the nearest quarter, one of -90, 0, 90 and 180 as Update expects.
		currentAngle = Mathf.Repeat(Mathf.Round(head.localEulerAngles.y / 90) * 90 + 90, 360) - 90;
		UpdateTransform();
		transform.position = destPosition;
		var localEulerAngles = transform.localEulerAngles;
		localEulerAngles.y = currentAngle;
		transform.localEulerAngles = localEulerAngles;
	}
	
	/////////////////////////
	public virtual void  Update()
	{	
		if ( !useRotation )
			return;

		// angle is the head yaw's quarter (0, 90, 180 or 270), and innerAngle makes yaw past 180
		// negative; e.g. yaw 200 gives angle 180 and innerAngle -20, which from currentAngle 0
		// selects -90.
		var angle = (int)head.localEulerAngles.y / 90 * 90;
		var rotateNow = false;
		var innerAngle = (head.localEulerAngles.y <= 180  ? head.localEulerAngles.y : 180 - head.localEulerAngles.y);
		
		if (currentAngle == 0 && innerAngle < 0 && angle == 180) {
			
			angle = -90;
			rotateNow = true;
		} else if (currentAngle == 0 && innerAngle > 0 && angle == 90) {
			
			angle = 90;
			rotateNow = true;
		} else if (currentAngle == 90 && innerAngle < 0 && angle == 270) {

			angle = 0;
			rotateNow = true;
		} else if (currentAngle == 90 && innerAngle < 0 && angle == 180) {

			angle = 180;
			rotateNow = true;
		
		} else if (currentAngle == -90 && innerAngle > 0 && angle == 0) {
			
			angle = 0;
			rotateNow = true;
		} else if (currentAngle == -90 && innerAngle > 0 && angle == 90) {
			
			angle = 180;
			rotateNow = true;
		} else if ( currentAngle == 180 && innerAngle > 0 && angle == 0 ) {
			
			angle = 90;
			rotateNow = true;
		
		} else if ( currentAngle == 180 && innerAngle < 0 && angle == 270 ) {
			
			angle = -90;
			rotateNow = true;
		}

		if (rotateNow) {
			currentAngle = angle;
			UpdateTransform();
			moving = true;
		}
		
		if ( moving )
			if (Mathf.Abs(Mathf.DeltaAngle(transform.localEulerAngles.y, currentAngle)) < 2) {
				moving = false;
			}
	}
	
	/////////////////////////
	public virtual void  FixedUpdate()
	{
		if ( !useRotation )
			return;

		if (moving) {
			
			// Each step closes a fraction Time.deltaTime*speed of the remaining gap, so motion
			// slows as it nears the target.
			transform.position = Vector3.Slerp(transform.position, destPosition, Time.deltaTime * speed);
			var localEuler = Mathf.LerpAngle(transform.localEulerAngles.y, currentAngle, Time.deltaTime *speed);
			var localEulerAngles = transform.localEulerAngles;
			localEulerAngles.y = localEuler;
			transform.localEulerAngles = localEulerAngles;
		} 
	}
	
	////////////////////////
	public virtual void  UpdateTransform()
	{
		// This is the point at radius dist on the XZ plane; e.g. currentAngle 90 and dist 5 give
		// (5, 0, 0).
		destPosition = new Vector3 (Mathf.Sin( currentAngle*Mathf.Deg2Rad)*dist, 0, Mathf.Cos( currentAngle*Mathf.Deg2Rad)*dist);
	}
	
	////////////////////////
	public virtual void  DisableRotation()
	{
		useRotation = false;
	}
	
	////////////////////////
	public virtual void  EnableRotation()
	{
		useRotation = true;
	}
}
