/*
 * Rotates each frame about rotateAxis, normalized once at start, at rotateSpeed degrees a second.
 */
using UnityEngine;

[System.Serializable]
public class RotateObject : MonoBehaviour
{
	public Vector3 rotateAxis;
	public float rotateSpeed = 1;
	
	public void Start () {
		rotateAxis = rotateAxis.normalized;
	}

	public void Update () {
		transform.Rotate( rotateAxis * rotateSpeed * Time.deltaTime);
	}
}
