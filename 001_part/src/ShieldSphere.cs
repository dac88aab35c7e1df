/*
 * Shows a shield that turns toward a source object and links to it with a beam. Start hides the
 * shield and its pivot. The EnableShield coroutine shows both, points the pivot at the source and
 * then updates the target rotation every 0.3 seconds. Update eases the pivot toward that target
 * each frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShieldSphere : MonoBehaviour
{
	public GameObject shield;
	public Transform shieldPivot;
	public Transform shieldJoint;
	public GameObject beam;
	public GameObject source;
	private Quaternion shieldRot;
	
	public ShieldSphere()
	{
	}
	
	public virtual void Start ()
	{
	        shield.SetActive ( false );
	        shieldPivot.gameObject.SetActive ( false );
	}
	
	public virtual void Update ()
	{
	        // A factor of deltaTime times 2 covers part of the remaining angle each frame, so the
	        // turn slows as it nears the target.
	        shieldPivot.rotation = Quaternion.Slerp ( shieldPivot.rotation, shieldRot, (Time.deltaTime * 2f) );
	        // The joint's world rotation is reset every frame, so it does not follow the pivot's
	        // turning.
	        shieldJoint.rotation = Quaternion.identity;
	}
	
	public virtual IEnumerator EnableShield ()
	{
	        shield.SetActive ( true );
	        shieldPivot.gameObject.SetActive ( true );
	        Vector3 dir = (source.transform.position - shieldPivot.position);
	        // The pivot snaps to face the source at once, and later turns are eased by Update.
	        shieldPivot.rotation = Quaternion.LookRotation ( dir );
	        beam.SetActive ( true );
	        beam.SendMessage ( "SetTarget", source, (SendMessageOptions.RequireReceiver) );
	        while ( true )
	        {
	                // A destroyed source tests false, which ends the loop and leaves the shield at
	                // its last target rotation.
	                if ( !source )
	                {
	                        break;
	                }
	                dir = (source.transform.position - shieldPivot.position);
	                shieldRot = Quaternion.LookRotation ( dir );
	                yield return new WaitForSeconds ( 0.3f );
	        }
	}
	
	public virtual void DisableShield ()
	{
	        shieldPivot.gameObject.SetActive ( false );
	        shield.SetActive ( false );
	}
}
