/*
 * Toggles Time.timeScale between 0 and 1 each time the P key is pressed.
 */
using UnityEngine;

[System.Serializable]
public class Pause : MonoBehaviour
{
	
	public virtual void  Update ()
	{
		if (Input.GetKeyDown (KeyCode.P))
			if ((Time.timeScale > 0))
				Time.timeScale = 0f; else
				Time.timeScale = 1f;
	}

}
