/*
 * Logs a warning with the object's name whenever this component is disabled, including when its
 * object is deactivated or destroyed.
 */
using UnityEngine;

[System.Serializable]
public class DisableWarning : MonoBehaviour {
	

	virtual public void OnDisable()
	{
		Debug.LogWarning(gameObject.name + " was disabled");
		
	}
}
