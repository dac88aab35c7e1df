/*
 * Drives OVRInput's per-frame and physics-step updates from Unity's Update and FixedUpdate.
 */
using UnityEngine;

[System.Serializable]
public class OculusControlerUpdate : MonoBehaviour
{
	
	public virtual void  Update ()
	{
		OVRInput.Update ();
	}
	
	public virtual void  FixedUpdate ()
	{
		OVRInput.FixedUpdate ();
	}

}
