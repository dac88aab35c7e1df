/*
 * Shows in the object's TextMesh whether Player.useJoystick is set, writing the text at start and
 * rewriting it only on frames where the flag has changed.
 */
using UnityEngine;

[System.Serializable]
public class OculusControlerStatus : MonoBehaviour
{
	private bool lastState;
	private TextMesh text;
	
	public virtual void  Start ()
	{
		text = (TextMesh) this.GetComponent (typeof(TextMesh));
		lastState = Player.useJoystick;
		if (lastState)
			text.text = "Controler connected"; else
			text.text = "Controler disconnected";
	}
	
	
	public virtual void  Update ()
	{
		if ((Player.useJoystick != lastState)) {
			lastState = Player.useJoystick;
			if (lastState)
				text.text = "Controler connected"; else
				text.text = "Controler disconnected";
		}
	}

}
