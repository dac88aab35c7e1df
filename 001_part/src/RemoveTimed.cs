/*
 * Destroys its game object time seconds after it starts.
 */
using UnityEngine;

[System.Serializable]
public class RemoveTimed : MonoBehaviour
{
	public float time = 1.0f;

	public void Start () {
		Destroy (this.gameObject,time);
	}
}
