/*
 * Destroys its own game object as soon as it awakes.
 */
using UnityEngine;

[System.Serializable]
public class DestroyOnStart : MonoBehaviour {
	
	virtual public void Awake () {

		Destroy(this.gameObject);
	
	}
}
