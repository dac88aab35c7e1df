/*
 * Computes a speed factor up to 1 that falls as the player nears and faces target. GetSpeed reads
 * the instance whose Awake ran last, and returns 1 when none exists. Flow waits three frames
 * before it reads the target's ShipAI and the player's maximum speed.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class SlowNearObject : MonoBehaviour {

	[NonSerialized]
	private static SlowNearObject instance;

	public Transform target;
	public float distance = 100;
	public float bias = 10;

	private float vSpeed = 1;

	ShipAI shipAI;
	float maxSpeed;

	void Awake () {
		instance = this;
	}

	void Start () {
		StartCoroutine (Flow ());
	}

	public IEnumerator Flow () {
		yield return null;
		yield return null;
		yield return null;

		shipAI = target.GetComponent (typeof(ShipAI)) as ShipAI;
		maxSpeed = Player.GetMaxSpeed();
		
		float minSpeed = 0;
		if( shipAI && !shipAI.engine.hold )
			minSpeed = shipAI.engine.speed/maxSpeed;

		while( true ) {
			Vector3 dir = target.position-Player.Pos();
			float dist = Vector3.Magnitude( dir );
			float dot = Vector3.Dot( dir.normalized, Player.Forward() );
			
			// The slowdown applies only within about 26 degrees (dot 0.9). For example, distance
			// 100, bias 10 and dist 60 give (60-10)/100 = 0.5, floored at the target engine's
			// speed ratio.
			if( dot > 0.9f && dist < distance+bias ) 
				vSpeed = Mathf.Max( Mathf.Min( (dist-bias)/distance, 1 ), minSpeed );
			else
				vSpeed = 1;
			
			yield return new WaitForSeconds( 0.1f );
		}
	}
	
	public static float GetSpeed() {
		return instance ? instance.vSpeed : 1;
	}
}
