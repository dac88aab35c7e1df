/*
 * Turns toward a target set by SetTarget at up to 90 degrees a second, in proportion to the
 * target's direction along right and up; a target behind forces a full-rate pitch until it comes
 * in front.
 */
using UnityEngine;

[System.Serializable]
public class RocketHoming : MonoBehaviour
{
	private GameObject target;

public void SetTarget(GameObject t)
{
	target = t;
}

public void Update()
{
	if( target )
	{
		float horizontal = 0;
		float vertical = 0;
		Vector3 dirToTarget = Vector3.Normalize(target.transform.position - transform.position);
		float dot = Vector3.Dot( transform.forward, dirToTarget );
		if(dot < 0 )vertical = 1;
		else
		{
			horizontal = Vector3.Dot( transform.right, dirToTarget );
			vertical = Vector3.Dot( transform.up, dirToTarget );
		}
		
		horizontal *= Time.deltaTime *90;
		vertical *= Time.deltaTime *90;
		transform.Rotate( -vertical, horizontal, 0);
	}
}
}
