/*
 * Turns this transform about its local Y axis to follow a front heading kept in static fields.
 * Awake removes the component when VR mode is off or on Oculus; otherwise it becomes the instance
 * and zeroes the angles. Co_Start reads the head yaw after a short delay. Right and Left shift the
 * heading by 22 degrees. AddDrift changes a rate, in degrees per second, that Update adds to both
 * angles each frame.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class HorizontalAngle : MonoBehaviour {
	[NonSerialized]
	public static float frontAngle;

	[NonSerialized]
	public static float myAngle;

	public TextMesh driftText;

	public Transform headRotation;

	[NonSerialized]
	public static float gyroDrift;

	[NonSerialized]
	public static HorizontalAngle instance;

	public virtual void Awake()
	{
		if (PlayerPrefs.GetInt("VRMode") == 0 || Platform.oculus)
		{
			DestroyImmediate(this);
		}
		else
		{
			instance = this;
			Reset();
		}
	}

	public virtual void Start()
	{
		if (headRotation && Player.VR)
		{
			StartCoroutine(Co_Start());
		}
	}

	public virtual IEnumerator Co_Start()
	{
		yield return null;
		yield return new WaitForSeconds(0.5f);
		if (Screen.orientation == ScreenOrientation.LandscapeRight)
		{
			// In LandscapeRight the head is rolled 180° to read yaw, then rolled back; two 180°
			// rolls cancel out.
			headRotation.localRotation = Quaternion.Euler(0f, 0f, 180f) * headRotation.localRotation;
			frontAngle = 0f - headRotation.localEulerAngles.y;
			headRotation.localRotation = Quaternion.Euler(0f, 0f, 180f) * headRotation.localRotation;
		}
		else
		{
			frontAngle = 0f - headRotation.localEulerAngles.y;
		}
		myAngle = frontAngle;
	}

	public virtual void Update()
	{
		frontAngle += gyroDrift * Time.deltaTime;
		myAngle += gyroDrift * Time.deltaTime;
		// Easing applies only to gaps over half a degree. At 60 fps the factor is about 0.05, so
		// 5% of the gap closes each frame.
		if (Mathf.Abs(frontAngle - myAngle) > 0.5f)
		{
			myAngle = Mathf.Lerp(myAngle, frontAngle, Time.deltaTime * 3f);
		}
		Vector3 euler = transform.localEulerAngles;
		euler.y = myAngle;
		transform.localEulerAngles = euler;
	}

	public virtual void Reset()
	{
		frontAngle = 0;
		myAngle = frontAngle;
		Vector3 euler = transform.localEulerAngles;
		euler.y = frontAngle;
		transform.localEulerAngles = euler;
	}

	public virtual void Right()
	{
		frontAngle -= 22;
	}

	public virtual void Left()
	{
		frontAngle += 22;
	}

	public static void AddDrift(float f)
	{
		// The drift is subtracted. This needs instance, which is set only when Awake kept the
		// component.
		gyroDrift -= f;
		if (instance.driftText)
		{
			instance.driftText.text = "Drift: " + gyroDrift;
		}
	}
}
