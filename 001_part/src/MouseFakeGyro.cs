/*
 * Turns the object from mouse and keyboard input when VR mode is on, and does nothing on Android
 * or iOS players. Awake removes the component when the VRMode preference is 0. Otherwise each
 * Update adds yaw from mouse X and pitch from mouse Y, clamped to ±89, and roll from Q and E,
 * clamped to ±45. It then writes these as local Euler angles, with the shared
 * HorizontalAngle.myAngle and a 0 or 180 offset added to the yaw.
 */
using UnityEngine;

[System.Serializable]
public class MouseFakeGyro : MonoBehaviour {
    public float fRotateA;
    public float fRotateB;
    public float fRotateC;
    public TextMesh driftText;

    private bool useGyro;
    private float angleY;

    public MouseFakeGyro() {this.useGyro = true;}

    public virtual void Awake() {
        if(PlayerPrefs.GetInt("VRMode") == 0)
            DestroyImmediate(this);
    }

    public virtual void Update() {
        if(this.useGyro) {
            if(Application.platform == RuntimePlatform.Android ||Application.platform == RuntimePlatform.IPhonePlayer)
				return;

            // Each unit of mouse axis movement turns the object by 5 degrees.
            this.fRotateA += (Input.GetAxis("Mouse X") * 5);
            this.fRotateB -= (Input.GetAxis("Mouse Y") * 5);
            this.fRotateB = Mathf.Clamp(this.fRotateB, -89.0f, 89.0f);
            if(Input.GetKey(KeyCode.Q))
                this.fRotateC += (Time.deltaTime * 45.0f);
			else {
				if (Input.GetKey(KeyCode.E))
                    this.fRotateC -= (Time.deltaTime * 45.0f);
                else
					this.fRotateC -= (Time.deltaTime * this.fRotateC);
			}


			this.fRotateC = Mathf.Clamp(this.fRotateC,-45.0f, 45.0f);
            var fRotateACombined =  fRotateA + HorizontalAngle.myAngle + this.angleY;

            this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, fRotateACombined, this.transform.localEulerAngles.z);
            this.transform.localEulerAngles = new Vector3(this.fRotateB, this.transform.localEulerAngles.y, this.transform.localEulerAngles.z);
            this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, this.transform.localEulerAngles.y, this.fRotateC);
        }
    }

    public virtual void SetUseGyro(bool use) {
		this.useGyro = use;
	}

	public virtual void Switch180Rotation() {
		// Toggles between 0 and 180: 0 gives 180, and 180 gives 0.
		this.angleY = (this.angleY + 180.0f) % 360.0f;
	}
}
