/*
 * Sets up a two-camera stereo view with an adjustable FOV, eye distance and lens offset, saved to
 * PlayerPrefs. When the VRMode preference is 0 or Platform.oculus is set, Awake keeps only the
 * right camera, full screen and centred, and removes the component. Otherwise the component
 * becomes the static instance. Start loads or computes the settings, and UpdateCameras places both
 * cameras, shifts their images in opposite directions, refreshes the text displays and saves. Each
 * Change, Set and Mode method adjusts one value and then calls UpdateCameras.
 */
using System;
using UnityEngine;
[Serializable]
public class VRCamera : MonoBehaviour
{
  /// <summary>
  /// Changing this number makes Start ignore every saved calibration until the next save.
  /// </summary>
  private int versionNum = 7;
  public bool distortionCorrection = false;
  public Camera pCameraL = null;
  public Camera pCameraR = null;
  public Camera pMaskCameraL;
  public Camera pMaskCameraR;
  public Transform pEyeL = null;
  public Transform pEyeR = null;
  public float distortion = 1;
  public float FOV = 60;
  public float maskFOV = 70.0f;
  public float eyeOffset = 0f;
  public float eyeDistance = 0.064f;
  public float neckToEyeUp = 0.2f;
  public float neckToEyeFront = 0.3f;
  public bool showParams = true;
  public TextMesh gui;
  public TextMesh zoomText;
  public TextMesh eyesText;
  private bool mono = false;
  private int screenWmm = 0;
  [NonSerialized]
  public static VRCamera instance = null;
  public virtual void Awake ()
  {
    if (PlayerPrefs.GetInt ("VRMode") == 0 || Platform.oculus) {
      // The left camera is shrunk and disabled while the right camera fills the screen at x 0,
      // which gives one centred view.
      this.pCameraL.rect = new Rect (0, 0, 0.1f, 0.1f);
      this.pCameraL.gameObject.SetActive (false);
      this.pCameraR.rect = new Rect (0, 0, 1, 1);
      Vector3 pos = pCameraR.transform.localPosition;
      pos.x = 0;
      pCameraR.transform.localPosition = pos;
      // DestroyImmediate removes only this component, and instance stays null, so Rotate180 then
      // does nothing.
      DestroyImmediate (this);
        return;
    }
    instance = this;
    // The physical screen width in mm, from the pixels and the screen's dots per inch.
    screenWmm = (int)(Screen.width / Screen.dpi * 25.4f);
  }
  public virtual void Start ()
  {
    // Saved values are used only after a save of this version; otherwise the inspector defaults
    // apply, and the eye offset is computed from them.
    if (PlayerPrefs.GetInt ("VR-Camera-CallibrationDone") == versionNum)
      LoadData ();
    else
      CalulateEyeOffset ();
    UpdateCameras ();
  }
  public static void Rotate180 ()
  {
    if (instance == null)
      return;
    // Reaches every component on this object that has Switch180Rotation, such as a MouseFakeGyro
    // on the same object.
    instance.gameObject.SendMessage ("Switch180Rotation");
  }
  public virtual void CalulateEyeOffset ()
  {
    // Ratio of twice the eye distance in mm to the screen width, minus one. With 0.064 m and a 128
    // mm screen: (128 - 128) / 128 = 0. screenWmm is set in Awake from the screen's size.
    eyeOffset = (2000 * eyeDistance - screenWmm) / screenWmm;
    return;
  }
  public virtual void LoadData ()
  {
    this.FOV = PlayerPrefs.GetFloat ("VR-Camera-FOV");
    this.eyeOffset = PlayerPrefs.GetFloat ("VR-Camera-eyeOffset");
    this.eyeDistance = PlayerPrefs.GetFloat ("VR-Camera-eyeDistance");
    distortion = PlayerPrefs.GetFloat ("VR-Camera-distortion");
    mono = PlayerPrefs.GetInt ("VR-Camera-Mode") > 0;
  }
  public virtual void SaveData ()
  {
    // The marker is written together with every value, so LoadData reads a complete set.
    PlayerPrefs.SetInt ("VR-Camera-CallibrationDone", this.versionNum);
    PlayerPrefs.SetFloat ("VR-Camera-FOV", this.FOV);
    PlayerPrefs.SetFloat ("VR-Camera-eyeOffset", this.eyeOffset);
    PlayerPrefs.SetFloat ("VR-Camera-eyeDistance", this.eyeDistance);
    PlayerPrefs.SetFloat ("VR-Camera-distortion", distortion);
    PlayerPrefs.SetInt ("VR-Camera-Mode", !mono ? 0 : 1);
  }
  public virtual void UpdateCameras ()
  {
    // eyeOffset is computed from eyeDistance at the start and on each change of it (ChangeIPD),
    // so a value set by ChangeOffset or LoadData is kept.
    //левый глаз
    this.pCameraL.ResetProjectionMatrix ();
    this.pCameraL.fieldOfView = this.FOV;
    if (mono)
      this.pCameraL.transform.localPosition = new Vector3 (0, this.neckToEyeUp, this.neckToEyeFront);
    else
      this.pCameraL.transform.localPosition = new Vector3 (-eyeDistance / 2, this.neckToEyeUp, this.neckToEyeFront);
    if (distortionCorrection) {
      if (pEyeL) {
        // The eye objects move outward by a tenth of the offset: an offset of 0.2 puts the left
        // eye at -0.84 and the right eye at 0.84.
        float distC = -0.82f - eyeOffset * 0.1f;
        Vector3 v = pEyeL.localPosition;
        v.x = distC;
        this.pEyeL.localPosition = v;
      }
    }
    else
      moveProjectionMatrix (pCameraL, eyeOffset);
    //правый
    this.pCameraR.ResetProjectionMatrix ();
    this.pCameraR.fieldOfView = this.FOV;
    if (mono)
      this.pCameraR.transform.localPosition = new Vector3 (0, this.neckToEyeUp, this.neckToEyeFront);
    else
      this.pCameraR.transform.localPosition = new Vector3 (eyeDistance / 2, this.neckToEyeUp, this.neckToEyeFront);
    if (distortionCorrection) {
      if (pEyeR) {
        float distC = 0.82f + eyeOffset * 0.1f;
        Vector3 v = pEyeR.localPosition;
        v.x = distC;
        pEyeR.localPosition = v;
      }
    }
    else
      moveProjectionMatrix (pCameraR, -eyeOffset);
    if (pMaskCameraL)
      this.pMaskCameraL.fieldOfView = this.maskFOV;
    if (pMaskCameraR)
      this.pMaskCameraR.fieldOfView = this.maskFOV;
    if (this.showParams && this.gui) {
      this.gui.text = "Set your physical eyes distance \n\n";
      this.gui.text += "FOV " + FOV + " deg\n";
      int d = (int)(eyeDistance * 1000);
      this.gui.text += "Eyes dist " + d + " mm\n";
      if (pMaskCameraL)
        this.gui.text += "mask FOV " + maskFOV + "\n";
      this.gui.gameObject.SetActive (true);
    }
    // Zoom is shown as (110 - FOV) / 2, so FOV 60 shows 25 and FOV 110 shows 0.
    var zv = (110 - FOV) / 2;
    if (zoomText)
      zoomText.text = "" + (int)zv;
    var ev = (int)(eyeDistance * 1000);
    if (eyesText) {
      eyesText.text = "" + ev + " mm";
    }
    if (!this.showParams && this.gui)
      this.gui.gameObject.SetActive (false);
    // Every change is saved immediately, so the next Start loads it.
    SaveData ();
  }
  public virtual void SwitchMono ()
  {
    mono = !mono;
    UpdateCameras ();
  }
  public virtual void Mode2D ()
  {
    mono = true;
    UpdateCameras ();
  }
  public virtual void Mode3D ()
  {
    mono = false;
    UpdateCameras ();
  }
  public virtual void SetFov (float f)
  {
    // FOV is kept within 50 to 110, and ChangeFov goes through here, so its steps stop at those
    // bounds.
    FOV = Mathf.Clamp (f, 50, 110);
    UpdateCameras ();
  }
  public virtual void ChangeFov (float f)
  {
    SetFov (FOV + f);
  }
  public virtual void ChangeMaskFov (float f)
  {
    this.maskFOV += f;
    UpdateCameras ();
  }
  public virtual void ChangeOffset (float f)
  {
    // The result is clamped to ±0.8, so 0.75 + 0.1 gives 0.8.
    eyeOffset = Mathf.Clamp (eyeOffset + f, -0.8f, 0.8f);
    UpdateCameras ();
  }
  public virtual void ChangeIPD (float f)
  {
    // Eye distance stays within 52 to 78 mm. With a 128 mm screen, 0.070 gives an offset of (140 -
    // 128) / 128 ≈ 0.094.
    eyeDistance = Mathf.Clamp (eyeDistance + f, 0.052f, 0.078f);
    CalulateEyeOffset ();
    UpdateCameras ();
  }
  public virtual void moveProjectionMatrix (Camera cam, float offset)
  {
    Matrix4x4 p = cam.projectionMatrix;
    // m02 adds a term proportional to depth to clip x, which after the perspective divide shifts
    // the whole image sideways without moving the camera.
    p.m02 += offset;
    cam.projectionMatrix = p;
  }
  public virtual void Main ()
  {
  }
}
