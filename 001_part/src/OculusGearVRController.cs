/*
 * Turns the orientation of a tracked remote into stick-like pitch, yaw and roll values in [-1, 1],
 * and reads a throttle from the touchpad's y axis. GetStickData takes the left remote's rotation
 * when it is connected, otherwise the right one's. CalculateYawPitchRoll splits that rotation into
 * angles in degrees, divides them by MaxAngle (60) and clamps them. Any value with magnitude below
 * DeadZone (0.2) becomes zero.
 */
using UnityEngine;

public static class OculusGearVRController
{
	private static float MaxAngle = 60f;
	private static float DeadZone = 0.2f;
	private static float PitchAngleOffset = 45f;
	
	private static Vector3 CalculateYawPitchRoll (Quaternion rotation)
	{
		float yaw = 0;
		float pitch = 0;
		float roll = 0;
		
		Vector3 forward3 = (rotation * Vector3.forward);
		Vector3 forwardOnPitchPlane = Vector3.ProjectOnPlane (forward3, Vector3.right);
		// A forward vector lying almost along the x axis has nearly no projection on the pitch
		// plane, so the rotated right or left axis stands in to give atan2 a direction.
		if ((forwardOnPitchPlane.sqrMagnitude < 0.001f)) {
			forward3 = rotation * ((forward3.x <= 0) ? Vector3.right : Vector3.left);
			forwardOnPitchPlane = Vector3.ProjectOnPlane (forward3, Vector3.right);
		}
		float pitchAngle = Mathf.Atan2 (forwardOnPitchPlane.y, forwardOnPitchPlane.z);
		// Undoes the measured pitch about x so that the remaining forward gives yaw alone; the yaw
		// step that follows is undone the same way, leaving only roll.
		rotation = Quaternion.Euler ((pitchAngle * 57.29578f), 0f, 0f) * rotation;
		Vector3 forwardWithoutPitch = rotation * Vector3.forward;
		Vector3 forwardOnHorizontalPlane = Vector3.ProjectOnPlane (forwardWithoutPitch, Vector3.up);
		float yawAngle = Mathf.Atan2 (forwardOnHorizontalPlane.x, forwardOnHorizontalPlane.z);
		rotation = Quaternion.Euler (0, (-yawAngle * 57.29578f), 0) * rotation;
		Vector3 upWithoutPitchAndYaw = rotation * Vector3.up;
		float rollAngle = Mathf.Atan2 (upWithoutPitchAndYaw.x, upWithoutPitchAndYaw.y);
		float pitchLimit = 150f;
		// Past 150 degrees of roll the remote reads as upside down, so the three angles switch to
		// the equivalent upright reading.
		if ((Mathf.Abs (rollAngle) > (pitchLimit * Mathf.Deg2Rad))) {
			pitchAngle += ((pitchAngle < 0) ? Mathf.PI : -Mathf.PI);
			yawAngle = ((Mathf.Sign (yawAngle) * Mathf.PI) - yawAngle);
			rollAngle = ((Mathf.Sign (rollAngle) * Mathf.PI) - rollAngle);
		}
		// Pitch is centred on 45 degrees: a pitch angle of 45 gives 0, −15 gives 1, and 36 gives
		// 0.15, which the dead zone then zeroes.
		pitch = Mathf.Clamp ((((PitchAngleOffset - (pitchAngle * 57.29578f))) / MaxAngle), -1f, 1f);
		if ((Mathf.Abs (pitch) < DeadZone))
			pitch = 0;
		yaw = Mathf.Clamp (((yawAngle * 57.29578f) / MaxAngle), -1f, 1f);
		if ((Mathf.Abs (yaw) < DeadZone))
			yaw = 0;
		roll = Mathf.Clamp ((-(rollAngle * 57.29578f) / MaxAngle), -1f, 1f);
		if ((Mathf.Abs (roll) < DeadZone))
			roll = 0;
		return new Vector3 (pitch, yaw, roll);
	}

	public static Vector3 GetStickData ()
	{
		Quaternion rotation = new Quaternion();
				if (OVRInput.IsControllerConnected (OVRInput.Controller.LTrackedRemote)) {
					rotation = OVRInput.GetLocalControllerRotation (OVRInput.Controller.LTrackedRemote);
				} else {
					rotation = OVRInput.GetLocalControllerRotation (OVRInput.Controller.RTrackedRemote);
				}
		return CalculateYawPitchRoll (rotation);
	}
	
	public static float GetThrottle ()
	{
		return OVRInput.Get (OVRInput.Axis2D.PrimaryTouchpad, OVRInput.Controller.LTrackedRemote | OVRInput.Controller.RTrackedRemote).y;
	}

}
