/*
 * Keeps its game object across scene loads once Start has run; Unity applies this only to root
 * objects.
 */
using UnityEngine;

[System.Serializable]
public class DontDestroyOnLoad : MonoBehaviour {
	
	virtual public void Start () {

		DontDestroyOnLoad(this.gameObject);
	}
}
