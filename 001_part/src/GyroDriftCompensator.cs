using UnityEngine;

public class GyroDriftCompensator : MonoBehaviour {
	public Transform pHead;
	float time;
	Vector3 lastAcc;
	float startAngle;

	public virtual void Awake () {
		// Removes itself outside VR mode and on Oculus, where this drift correction isn't used.
		if ( PlayerPrefs.GetInt("VRMode")==0 || Platform.oculus ) DestroyImmediate(this);
	}
	
	public virtual void Start () {
		//Inform about drift
		HorizontalAngle.AddDrift(0);
	}

//------------------------------------------------------------------------------
	public virtual void Update () {
		if (Application.platform == RuntimePlatform.Android 
		  || Application.platform == RuntimePlatform.IPhonePlayer) {
			//Only if NOT paused
			if (Time.timeScale == 1.0f){
				float angle;
				Vector3 acc = Input.acceleration;

				//Check acceleration
				if ((acc-lastAcc).sqrMagnitude > 0.0001f) {
					//New acceleration
					time = 0;
					lastAcc = acc;
					startAngle = pHead.localEulerAngles.y;
					return;

				}else{
					//Count time
					time += Time.deltaTime;
					// Drift is measured only after more than 2 s of stillness, as yaw change over
					// time.
					if (!(time <= 2.0f)){
						//Longer than 2 seconds. Calc drift
						angle = pHead.localEulerAngles.y;

						//Calculate turnangle
						angle -= startAngle;
						while (angle > 180.0f) angle -= 360.0f;
						while (angle < -180.0f) angle += 360.0f;

						//Calc drift
						float drift = Mathf.Clamp(angle/time, -30, 30);
						HorizontalAngle.AddDrift(drift);
						
						//Restart timer
						time = 0;
						lastAcc = acc;
						startAngle = pHead.localEulerAngles.y;
					}//if time
				}//if
			}
		}
	}
} //class
