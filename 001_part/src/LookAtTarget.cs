/*
 * Turns toward the target once at start, keeping its current up direction.
 */
using UnityEngine;


[System.Serializable]
public class LookAtTarget : MonoBehaviour
{
	public Transform target;
	
	public virtual void  Start()
	{
		transform.LookAt(target.position, transform.up);
		
	}
}
