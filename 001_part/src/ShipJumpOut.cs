/*
 * Plays a jump-out effect and removes the ship. After an optional wait, an effect spawns 132 ×
 * jumpScale units ahead and follows the ship for 1.8 seconds. The engine and collider are then
 * switched off, and for 0.4 seconds Update pushes the ship forward with rising speed while
 * shrinking it. Finally the ship's scale is restored, the object is deactivated, and the engine is
 * re-enabled. The activeJump field is how the coroutine hands control to Update.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShipJumpOut : MonoBehaviour {
	public GameObject jumpOutFXprefab;
	public float jumpScale = 1;
	private bool activeJump;
	private Vector3 centerPoint;
	private Collider col;
	private Vector3 startScale;
	private Rigidbody rb;
	private float speedSub = 0.5f;
	private float speedMul = 1.0f;
	private float moveSpeed = 60;
	private float startSpeedMul = 30;
	private float distanceBetween =132;
	
	public virtual void Awake() {
		col = (Collider)GetComponent(typeof(Collider));
		rb = (Rigidbody)GetComponent(typeof(Rigidbody));
		// The scale captured here is put back at the end of every jump, so a reused ship starts at
		// full size.
		startScale = transform.localScale;
	}
	public virtual void Start() {
		
	}
	/// <summary>
	/// Most callers pass the constant 0f, which C# binds to SendMessage's SendMessageOptions
	/// overload, so the message arrives without its argument: jump at once.
	/// </summary>
	public virtual IEnumerator JumpOut() {
		return JumpOut(0);
	}
	public virtual IEnumerator  JumpOut(float waitSec) {
		if( waitSec > 0)
			yield return new WaitForSeconds(waitSec);
		centerPoint = transform.position +  transform.forward * 132 * jumpScale;
		// Taken afresh from the 132 units on each jump, so a reused ship's scale does not compound.
		distanceBetween = 132 * jumpScale;
		// The effect is parented to the ship until the acceleration starts, then detached and left
		// in place.
		GameObject jumpFX = (GameObject)Instantiate(jumpOutFXprefab ,centerPoint, transform.rotation);
		jumpFX.SetActive(true);
		Vector3 fxScale = jumpFX.transform.localScale;
		fxScale.z = jumpScale;
		fxScale.y = jumpScale;
		fxScale.x = jumpScale;
		jumpFX.transform.localScale = fxScale;
		jumpFX.transform.parent = transform;
		yield return new WaitForSeconds(1.8f);
		ShipEngine se = (ShipEngine)GetComponent(typeof(ShipEngine));
		if(se)
			se.enabled = false;
		speedMul = 1.0f;
		// speedMul is reset to 1 so that each jump accelerates from the same start.
		activeJump = true;
		jumpFX.transform.parent = null;
		if(col)
			col.enabled = false;
		yield return new WaitForSeconds(0.4f);
		activeJump = false;
		if(col)
			col.enabled = true;
		// Restored before deactivation so that the next activation starts at the original size.
		transform.localScale = startScale;
		this.gameObject.SetActive(false);
		if(se)
			se.enabled = true;
	}
	public virtual void Update() {
		if(activeJump) {
			float localDist = 0 ;
			
			// A non-kinematic body is driven through its velocity; a kinematic one moves its
			// transform directly.
			if(!rb.isKinematic)
				rb.velocity = transform.forward * moveSpeed * speedMul * jumpScale;
			else
				transform.position += transform.forward * moveSpeed * speedMul * jumpScale * Time.deltaTime;
			
			// Speed grows by 0.5 per frame, so the rate depends on frame rate.
			speedMul += speedSub;
			localDist = (startSpeedMul - speedMul) * moveSpeed;
			// Shrink rate, worked for jumpScale 1 and scale 1: the first frame gives 1320 / ((30 −
			// 1.5) × 60) ≈ 0.77, rising as speedMul nears 30. That point comes after 58 frames;
			// from there, Lerp's clamping to 0 to 1 decides the result.
			localDist = distanceBetween * 10 * startScale.x / localDist;
			transform.localScale = Vector3.Lerp( transform.localScale, Vector3.zero, Time.deltaTime * localDist);
			
		}
	}
}
