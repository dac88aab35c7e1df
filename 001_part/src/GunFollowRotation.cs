/*
 * Turns a turret in yaw and its barrel in elevation to follow the head's forward, or an aim-assist
 * target from the Cannon with lead. FixedUpdate clears fixedFrameUsed, so Update samples target
 * position only on the first frame after a physics step. Velocity comes from two such samples.
 * When the head turns far from forward, the crosshair hides and the turret drifts back.
 */
using UnityEngine;

public class GunFollowRotation : MonoBehaviour {
	public Transform pHead, pTurret, pBarrel;
	public GameObject crosshairObject;
	public Rigidbody shipRb;

	float elevation;
	Transform currentHead;
	Cannon cannon;
	Vector3 targetAimLastPosition;
	float targetAimLastTime;
	GameObject lastAimTarget;
	bool fixedFrameUsed;
	Vector3 lastAimVelocity;

	public GunFollowRotation () {
		targetAimLastPosition = Vector3.zero;
		fixedFrameUsed = true;
	}

	public virtual void Start () {
		OnSettingsChanged();
		cannon = GetComponent(typeof(Cannon)) as Cannon;
	}

//------------------------------------------------------------------------------
	public virtual void OnSettingsChanged () {
		if (Player.VR && Player.useJoystick) currentHead = Player.VirtualHead();
		else currentHead = pHead;
	}

	public virtual void Update () {
		//Return to forward
		if (pHead.localEulerAngles.y > 300 || pHead.localEulerAngles.y < 70 ) {
			if (crosshairObject.activeInHierarchy) crosshairObject.SetActive(false);
			float rotY = Vector3.Dot(pHead.forward, pTurret.right);
			Vector3 turretAngles = pTurret.localEulerAngles;
			turretAngles.y = pTurret.localEulerAngles.y-rotY*90*Time.deltaTime;
			pTurret.localEulerAngles = turretAngles;
			return;
		}

		//Activate crosshair
		if (!crosshairObject.activeInHierarchy) crosshairObject.SetActive(true);

		float rotationSpeed = 300*Time.deltaTime;
		float rot = 0;
		GameObject target = cannon.GetAimAssistentTarget();

		//Cleanup
		if (lastAimTarget != target) {
			lastAimTarget = target;
			// A zero position makes the new target collect a fresh sample before any prediction is
			// made.
			targetAimLastPosition = Vector3.zero;
		}

		//Joystick only or no target
		if (target == null) {
			// The dot with turret right is the sideways error: aiming 30 degrees right gives about
			// 0.5, or about 150 degrees per second.
			rot = Vector3.Dot(currentHead.forward, pTurret.right);
			Vector3 turretAngles = pTurret.localEulerAngles;
			turretAngles.y = pTurret.localEulerAngles.y+rot*rotationSpeed;
			pTurret.localEulerAngles = turretAngles;

			rot = Vector3.Dot(currentHead.forward, pBarrel.up);
			// Barrel elevation is kept between -70 and -5 degrees on its local x axis.
			elevation = Mathf.Clamp(elevation-rot*rotationSpeed, -70, -5);
			Vector3 barrelAngles = pBarrel.localEulerAngles;
			barrelAngles.x = elevation;
			pBarrel.localEulerAngles = barrelAngles;
			fixedFrameUsed = true;
			return;
		}

		//Combine turn with target aim
		if (targetAimLastPosition.magnitude != 0 && !fixedFrameUsed) {
			//Assume target velocity (sampled after a physics step, over the time since the last sample)
			lastAimVelocity = (target.transform.position-targetAimLastPosition)/(Time.time-targetAimLastTime);
			//Predict target (the projectile's speed relative to the ship, as the target's velocity)
			float projSpeed = (pBarrel.forward*600).magnitude;
			// Lead uses the target's velocity minus the ship's, and a projectile speed of 600,
			// since barrel forward is a unit vector.
			Vector3 pPos = Player.PredictTarget(cannon.transform.position, target.transform.position, lastAimVelocity-shipRb.velocity, projSpeed);
			Vector3 toTarget = (pPos-cannon.transform.position).normalized;
			
			//Rotation Amount
			rot = Vector3.Dot(toTarget, pTurret.right);
			Vector3 turretAngles = pTurret.localEulerAngles;
			// With a target, the turret turns twice as fast as when it follows the head.
			turretAngles.y = pTurret.localEulerAngles.y+rot*rotationSpeed*2;
			pTurret.localEulerAngles = turretAngles;
			
			rot = Vector3.Dot(toTarget, pBarrel.up);
			elevation = Mathf.Clamp(elevation-rot*rotationSpeed*2, -70, -5);
			Vector3 barrelAngles = pBarrel.localEulerAngles;
			barrelAngles.x = elevation;
			pBarrel.localEulerAngles = barrelAngles;
		}

		//Reset
		if (!fixedFrameUsed) {
			// A sample is stored only on the first frame after a physics step, so the elapsed time
			// spans at least one step.
			targetAimLastPosition = target.transform.position;
			targetAimLastTime = Time.time;
		}
		fixedFrameUsed = true;
	}
//------------------------------------------------------------------------------
	public virtual void FixedUpdate () {
		fixedFrameUsed = false;
	}
}//cl
