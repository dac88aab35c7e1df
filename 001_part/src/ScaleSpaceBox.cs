/*
 * Scales the object uniformly by scale when it wakes.
 */
using UnityEngine;

[System.Serializable]
public class ScaleSpaceBox : MonoBehaviour
{
	public float scale = 100;
	
	public void Awake () {
		transform.localScale = new Vector3( scale, scale, scale);
	}
}
