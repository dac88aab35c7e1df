using System;

using UnityEngine;

[Serializable]
public class VRCamera : MonoBehaviour {
    public Camera pCameraL;
    public Camera pCameraR;
    public Camera pMaskCameraL;
    public Camera pMaskCameraR;
    public float FOV;
    public float maskFOV;
    public float eyeOffset;
    public float eyeDistance;
    public float neckToEyeUp;
    public float neckToEyeFront;
    public bool showParams;
    public TextMesh gui;

    public VRCamera() {
        FOV = 90.0f;
        maskFOV = 70.0f;
        eyeDistance = 0.064f;
        neckToEyeUp = 0.2f;
        neckToEyeFront = 0.3f;
        this.showParams = true;
    }

    public virtual void Start() {
        // Saved FOV and offset are used only after a first save; otherwise the inspector defaults
        // apply.
        if (PlayerPrefs.HasKey("VR-Camera-CallibrationDone"))
            LoadData();
        
        UpdateCameras();
    }

    public virtual void LoadData() {
        this.FOV = PlayerPrefs.GetFloat("VR-Camera-FOV");
        this.eyeOffset = PlayerPrefs.GetFloat("VR-Camera-eyeOffset");
    }

    public virtual void SaveData() {
        PlayerPrefs.SetInt("VR-Camera-CallibrationDone", 1);
        PlayerPrefs.SetFloat("VR-Camera-FOV", this.FOV);
        PlayerPrefs.SetFloat("VR-Camera-eyeOffset", this.eyeOffset);
    }

    public virtual void Update() {
    }

    public virtual void UpdateCameras() {
        // Caps FOV at 120°, with no lower bound.
        if(FOV > 120)
            FOV = 120;

        // The projection is reset before each change, so SetVanishingPoint works from a symmetric
        // frustum and offsets do not add up across calls.
        this.pCameraL.ResetProjectionMatrix();
        this.pCameraL.fieldOfView = FOV;
        // Eyes get opposite horizontal shifts, and half the eye distance each side, e.g. 0.064
        // gives ±0.032.
        SetVanishingPoint(this.pCameraL, new Vector2(-this.eyeOffset, 0.0f));
        this.pCameraL.transform.localPosition = new Vector3(-this.eyeDistance / 2.0f, this.neckToEyeUp, this.neckToEyeFront);
        this.pCameraR.ResetProjectionMatrix();
        this.pCameraR.fieldOfView = FOV;
        SetVanishingPoint(this.pCameraR, new Vector2(this.eyeOffset, 0.0f));
        this.pCameraR.transform.localPosition = new Vector3(this.eyeDistance / 2.0f, this.neckToEyeUp, this.neckToEyeFront);
        
    
        if(pMaskCameraL)
            this.pMaskCameraL.fieldOfView = this.maskFOV;
        if(pMaskCameraR)
            this.pMaskCameraR.fieldOfView = this.maskFOV;

        if(this.showParams && gui) {
            gui.text = "Look on button\nfor 1 sec\nto change param.\n";
            if(pMaskCameraL)
                gui.text += "\n"+"mask FOV "+maskFOV;
            gui.text += "\n"+"FOV "+FOV+"\n"+"offset "+eyeOffset;
            
            gui.gameObject.SetActive(true);
        }
        if(!(this.showParams) && gui)
            gui.gameObject.SetActive(false);

        // Each change is saved at once, and that also marks calibration as done.
        SaveData();
    }

    public virtual void SetFov(float f) {
        FOV = f;
        UpdateCameras();
    }

    public virtual void ChangeFov(float f) {
        FOV += f;
        UpdateCameras();
    }

    public virtual void ChangeMaskFov(float f) {
        this.maskFOV += f;
        UpdateCameras();
    }

    public virtual void ChangeOffset(float f) {
        this.eyeOffset += f;
        UpdateCameras();
    }
    public virtual void SetVanishingPoint(Camera cam, Vector2 perspectiveOffset) {
        
        Matrix4x4 matrix = cam.projectionMatrix;
        // Recovers the near-plane size from the current matrix, since m00 = 2n/width.
        float width = 2.0f * cam.nearClipPlane / matrix.m00;
        float height = 2.0f * cam.nearClipPlane / matrix.m11;

        // Shifts the window by the offset while keeping its size, making the frustum off-center.
        float left = -width/2.0f-perspectiveOffset.x;
        float right = left+width;
        float bottom = -height/2.0f-perspectiveOffset.y;
        float top = bottom+height;

        cam.projectionMatrix = PerspectiveOffCenter(left, right, bottom, top, cam.nearClipPlane, cam.farClipPlane);
    }

    public static Matrix4x4 PerspectiveOffCenter(float left, float right, float bottom, float top, float near, float far) {
        // Standard off-center perspective matrix in OpenGL form; the row-3 value of -1 gives the
        // perspective divide.
        float x = 2.0f * near / (right - left);
        float y = 2.0f * near / (top - bottom);
        float a = (right + left) / (right - left);
        float b = (top + bottom) / (top - bottom);
        float c = -(far + near) / (far - near);
        float d = -(2.0f * far * near) / (far - near);
        float e = -1.0f;

        return new Matrix4x4{
            [0, 0] = x, [0, 1] = 0, [0, 2] = a, [0, 3] =  0,
             [1, 0] = 0, [1, 1] = y, [1, 2] = b, [1, 3] =  0,
             [2, 0] = 0, [2, 1] = 0, [2, 2] = c, [2, 3] =  d,
             [3, 0] = 0, [3, 1] = 0, [3, 2] = e, [3, 3] =  0
        };
    }
}
