/*
 * Sets local rotation to zero when the component is reset in the editor.
 */
using UnityEngine;

[System.Serializable]
public class ResetAngles : MonoBehaviour
{
	public void Reset () 
	{
		transform.localEulerAngles = Vector3.zero;
	}
}
