using UnityEngine;

[System.Serializable]
public class EnableLightOnStart : MonoBehaviour {
	
	virtual public void Start () {
	
		GetComponent<Light>().enabled = true;
	}
}
