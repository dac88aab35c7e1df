/*
 * Moves its object along its forward axis and yaws it around Y during physics steps. Speed and
 * turn rate are set directly or ramped by a coroutine.
 */
using UnityEngine;
using System.Collections;
//==============================================================================
public class FlyForward : MonoBehaviour {
	public float speed, turnSpeed;

	public FlyForward() {
		speed = 5.0f;
	}
	
//------------------------------------------------------------------------------
	public virtual void FixedUpdate () {
		// Rates are per second, so a turnSpeed of 90 turns the object 90 degrees each second.
		if (turnSpeed>0) transform.Rotate(0, turnSpeed*Time.fixedDeltaTime, 0);
		if (speed >0) transform.position += transform.forward*speed*Time.fixedDeltaTime;
	}

//------------------------------------------------------------------------------
	public virtual void SetSpeed(float s) {
		speed = s;
	}

//------------------------------------------------------------------------------
	public virtual void SetTurnSpeed(float s) {
		turnSpeed = s;
	}

//------------------------------------------------------------------------------
	public virtual void StopShip() {
		speed = 0;
		turnSpeed = 0;
	}

//------------------------------------------------------------------------------
	public virtual void ChangeSpeed(float newSpeed) {
		StartCoroutine(ChangeSpeed(newSpeed, 2.0f));
	}

//------------------------------------------------------------------------------
	public virtual IEnumerator ChangeSpeed(float newSpeed, float time) {
		// This is the rate that covers the change in the given time: going from 5 to 25 over 2 s
		// gives 10 per second. The loop stops on the first frame that speed reaches or passes
		// newSpeed.
		float delta = (newSpeed - speed)/time;
		if (speed < newSpeed){
			while ( speed < newSpeed ){
				speed += Time.deltaTime*delta;
				yield return null;
			}
		}else{
			while ( speed > newSpeed ){
				speed += Time.deltaTime*delta;
				yield return null;
			}
		}
	}
} //class
