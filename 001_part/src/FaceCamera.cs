using UnityEngine;

/// <summary>
/// Rotates to look along the camera-to-object direction, so the object's forward points away from
/// the camera.
/// </summary>
public class FaceCamera : MonoBehaviour
{
    // simply leave it forward aligned in the plane you would like it to look.  This always faces the camera.

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.rotation = Quaternion.LookRotation(transform.position - Camera.main.transform.position);
    }

}
