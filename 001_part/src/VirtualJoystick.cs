using UnityEngine;
using System.Collections;

[System.Serializable]
public class VirtualJoystick : MonoBehaviour {
    // Joystick prefab references
    public GameObject borders;
    public GameObject stick;
    // How big is our screen?
    Vector2 frustum;
    // How far away is camera?
    float cameraDistance;
    // Touch point
    Vector2 touchOrigin;
    // Maximal extent of the stick from touch point
    float radius = 0.45f;
    // Global instance
    [System.NonSerializedAttribute]
    public static VirtualJoystick instance;

    void Awake() {
        // Only one joystick is expected; a later instance replaces this reference.
        instance = this;
        // Start as hidden
        borders.SetActive(false);
        stick.SetActive(false);
    }

    IEnumerator Start() {
        // Waits one frame so Camera.main and the final positions exist before measuring.
        yield return null;
        // Calculate how big is our screen on distance we work with
        cameraDistance = (Camera.main.transform.position - transform.position).magnitude;
        // Half-size, because normalized screen points run from -1 to 1.
        this.frustum = (GetFrustrumSizeAt(this.cameraDistance) / 2);
    }

    // Display joystick
    public static void ShowJoystick(Vector2 touchPosition) {
        instance.touchOrigin = instance.GetScreenPointNormalized(touchPosition);
        // Turns the normalized touch into local units on the joystick plane, e.g. (0.5,0) with a
        // half-width of 2 gives x = 1.
        Vector2 screenPosition = Vector2.Scale(instance.touchOrigin, instance.frustum);
        instance.borders.transform.localPosition = new Vector3(screenPosition.x, screenPosition.y, instance.borders.transform.localPosition.z);
        instance.stick.transform.localPosition = new Vector3(0, 0, instance.stick.transform.localPosition.z);

        instance.borders.SetActive(true);
        instance.stick.SetActive(true);
    }
    // Hide joystick
    public static void HideJoystick() {
        instance.borders.SetActive(false);
        instance.stick.SetActive(false);
    }

    // Visibility check for joystick controls
    public static bool IsVisible() {
        return instance.stick != null ? instance.stick.activeInHierarchy : false;
    }

    // Move stick to current touch position 
    public static void UpdateJoystick(Vector2 position) {
        // stick position is finger position relative to activation origin, put in bounds of circle
        Vector2 offset = instance.GetScreenPointNormalized(position);
        offset = Vector2.Scale(offset - instance.touchOrigin, instance.frustum);
        // Keeps the stick inside a circle of radius 0.45 around the touch origin.
        offset = Vector3.ClampMagnitude(offset, instance.radius);
        instance.stick.transform.localPosition = new Vector3(offset.x, offset.y, instance.stick.transform.localPosition.z);
    }
    // Public API
    public static Vector2 GetAxis() {
        // Divides by radius, so each axis lies in -1..1.
        Vector2 screenPosition = new Vector2(instance.stick.transform.localPosition.x / instance.radius, instance.stick.transform.localPosition.y / instance.radius) ;
        return screenPosition;
    }
    // Helper method for calculating joystick topology
    public virtual Vector2 GetScreenPointNormalized(Vector2 point) {
        Vector2 normalized = Vector2.zero;
        // Maps pixels to -1..1 with 0 at screen center; x=0 gives -1 and x=width gives 1.
        normalized.x = point.x / Screen.width;
        normalized.y = point.y / Screen.height;
        normalized -= new Vector2(0.5f, 0.5f);
        normalized *= 2;
        return normalized;
    }
    // Check how big part of screen is visible from distance of plane
    public virtual Vector2 GetFrustrumSizeAt(float dist) {
        // Visible height at distance d is 2·d·tan(fov/2); at 90° and d=1 that is 2, and the width
        // scales by aspect.
        float frustumHeight = 2.0f * dist * Mathf.Tan(Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad);
        return new Vector2(frustumHeight * Camera.main.aspect, frustumHeight);
    }
}
