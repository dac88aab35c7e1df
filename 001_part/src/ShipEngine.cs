/*
 * Flies an AI ship with a Rigidbody, or by moving the transform when the body is kinematic.
 * Command methods such as TowardPosition, TowardShip, AvoidCollision and Hit pass through
 * ChangeState, which records the previous state so that PreviousState can resume it. Each frame,
 * Update eases currentAcceleration and picks headingDir for the current ShipFlyState. FixedUpdate
 * then turns toward headingDir and applies vSpeed scaled by currentAcceleration. SetShipAI should
 * run before a toPoint order to a fixed position comes within 5 units, because Update calls shipAI
 * there.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShipEngine : MonoBehaviour {
	
	// Public
	public bool hold = false;
	public float speed = 10.0f;
	public float turnSpeed = 90.0f;
	public float acceleration = 1.0f;
	public Transform frontCollidePoint;
	public int engineType = 1;
	public Transform[] engine;
	public ShipFlyState state = ShipFlyState.none;
	public AudioSource engineSFX;
	
	// Private
	private Vector3 vSpeed = Vector3.zero;
	/// <summary>
	/// Smoothed turn factor that eases toward 1 or -1, used only when frontCollidePoint is a
	/// separate transform.
	/// </summary>
	private float rSpeed = 0.0f;
	private Vector3 rEasing = Vector3.zero;
	
	/// <summary>
	/// Smoothed pitch (x) and yaw (y) in degrees per unit, applied through Rotate; Hit overwrites
	/// it with a random jolt.
	/// </summary>
	private Vector3 stick = Vector3.zero;
	private Rigidbody _rigidbody;
	private Hull hull;
	private GameObject targetObject;
	private Vector3 targetPoint;
	private Vector3 targetAltPoint;
	private GameObject collisionTarget;
	private bool slowNearPoint;
	
	private Vector3 lastDir;
	private Vector3 headingDir;
	
	/// <summary>
	/// State that PreviousState returns to; it is none after a free order.
	/// </summary>
	private ShipFlyState lastState = ShipFlyState.none;
	/// <summary>
	/// Multiplier on vSpeed that normally eases toward maxSpeed * speedBoost; SetAcceleration can
	/// push it higher for a while.
	/// </summary>
	private float currentAcceleration = 0.0f;
	/// <summary>
	/// Time.time deadline for timed states; in turn and forward a value of 0 means no deadline.
	/// </summary>
	private float orderTime = 0.0f;
	private bool _hold = false;
	/// <summary>
	/// Makes OnPositionReached fire once per order; it is reset by ChangeState and OnDisable.
	/// </summary>
	private bool posReachedCalled = false;
	private float _nearestDistance = 10.0f;
	
	private float engineScaleZ;
	/// <summary>
	/// Target for acceleration; it is reset to 1 each Update and lowered only when a fixed point is
	/// off the nose.
	/// </summary>
	private float maxSpeed = 1.0f;
	private float speedBoost = 1.0f;
	private ShipAI shipAI;
	
	private float enginePitch = 0.0f;
	
	private Material engineMat;
	private Vector3 _lastRotatePoint;
	private bool immune = false;

	public float nearestDistance { get { return _nearestDistance; } }

	public void Awake () {
		GameObject enginePrefab = (Resources.Load(("Ships/Engines/Engine_" + engineType)) as GameObject);
		_rigidbody = (Rigidbody)this.GetComponent(typeof(Rigidbody));
		hull = (Hull)this.GetComponent(typeof(Hull));
		
		if (this._rigidbody) this._rigidbody.useGravity = false;
		
		// For nonzero types, each placeholder is replaced by a prefab instance at the same pose
		// and parented to the ship, so engine then holds the new transforms.
		if (engineType != 0)
		{
			for (int i=0; i<engine.Length; i++)
			{
				GameObject eng = (GameObject)Instantiate(enginePrefab,engine[i].position,engine[i].rotation);
				Destroy(engine[i].gameObject);
				engine[i] = eng.transform;
				eng.transform.parent = this.transform;
			}
		} else {
			// Type 0 keeps its first engine, which must exist, and drives its material's _Thrust
			// from the acceleration.
			engineScaleZ = engine[0].transform.localScale.z;
			engineMat = ((Renderer)engine[0].GetComponent(typeof(Renderer))).material;
		}
		
		// TurnTo checks this equality to choose a plain in-place rotation.
		if (!this.frontCollidePoint) this.frontCollidePoint = this.transform;
		if(this.engineSFX) enginePitch = engineSFX.pitch;
		
		
		// Syncing _hold keeps Update from treating the serialized hold as a change; Start handles
		// the initial hold.
		_hold = hold;
		lastDir = headingDir = this.transform.forward;
	}
	
	
	
	
	public void Start () {
		vSpeed = this.transform.forward*speed;
		if (hold)
		{
			EngineOff();
		}
		
		if (engineType == 0)
		{
			engineMat.SetFloat("_Thrust",0);
		}
	}
	
	public void OnDisable()
	{
		// Re-enabling starts from standstill and lets position-reached fire again.
		currentAcceleration = 0;
		posReachedCalled = false;
	}
	
	public void Update()
	{
		if (_hold != hold)
		{
			if (hold) EngineOff();
			else EngineOn();
		}
		float cAccel;
		// Values above the boost come from SetAcceleration and fall by 30 per second, down to the
		// boost. For example, 4 with a boost of 1 reaches 1 after 0.1 s.
		if (currentAcceleration > 1*speedBoost)
		{
			currentAcceleration = Mathf.Max(currentAcceleration - Time.deltaTime*30,1*speedBoost);
		} else {
			// Otherwise the value eases toward the target by a deltaTime * acceleration fraction
			// per frame, using the maxSpeed left by the previous frame's switch.
			cAccel = maxSpeed * speedBoost;
			if (hold) cAccel = 0;
			currentAcceleration = Mathf.Lerp(currentAcceleration,cAccel,(Time.deltaTime*this.acceleration));
			if (engineType == 0 && currentAcceleration > 0.01f)
			{
				if (engineSFX) engineSFX.pitch = enginePitch * Mathf.Abs(currentAcceleration);
				engineMat.SetFloat("_Thrust",currentAcceleration);
			}
		}

		
		// While held, the acceleration still eases toward 0, but steering and velocity are left
		// alone.
		if (this.hold) return;
		
		if (!this._rigidbody.isKinematic) this.vSpeed = this._rigidbody.velocity;
		maxSpeed = 1;
		Vector3 lastSpeed = this.vSpeed;
		Vector3 direction = new Vector3();
		var distanceToMe = 0.0f;
		var distance = 0.0f;
		// slowNearPoint can only lower the eased value, never raise it.
		var defaultAccel = this.currentAcceleration;
		switch (this.state)
		{
			case ShipFlyState.toPoint:
				if (this.targetObject != null)
				{
					//Check target distance to point, apply effects
					direction = this.targetObject.transform.position - this.frontCollidePoint.position;
					distanceToMe = direction.magnitude;
					direction = direction.normalized;
					
					if (distanceToMe < 100)
					{
						if (this.slowNearPoint)
						{
							// The ship slows inside 100 units. With speed 10 and nearestDistance
							// 10, a distance of 15 gives min(5,10)/10 = 0.5, and anything within
							// nearestDistance gives 0.
							currentAcceleration = Mathf.Max(Mathf.Min(distanceToMe-nearestDistance,speed),0)/speed;
							currentAcceleration = Mathf.Min(defaultAccel,currentAcceleration);
						} else {
							// Without slowing, nearing a target ship starts a turn away; the early
							// return leaves headingDir unchanged this frame.
							this.RandomTurn();
							return;
						}
					}
				} else {
					var DotP = 0.0f;
					// A nonzero alt point is flown to first. It is cleared once it is closer than
					// speed, and the next frame heads for targetPoint.
					if (targetAltPoint.magnitude > 0)
					{
						direction = targetAltPoint - this.frontCollidePoint.position;
						if (direction.magnitude < this.speed)
						{
							targetAltPoint = Vector3.zero;
						}
						DotP = Vector3.Dot(direction.normalized, this.frontCollidePoint.forward);
						
						// Alignment limits speed: a dot above 0.95 allows full speed, behind
						// allows 0, and between gives DotP-0.8 (0.9 gives 0.1, and 0.8 or less
						// gives 0).
						if (DotP > 0.95f) maxSpeed = 1;
						else if (DotP < 0) maxSpeed = 0;
						else maxSpeed = Mathf.Clamp(DotP-0.8f,0,1);
					} else {

						direction = this.targetPoint - this.frontCollidePoint.position;
						distanceToMe = direction.magnitude;
						DotP = Vector3.Dot(direction.normalized, this.frontCollidePoint.forward);
						
						if (DotP > 0.95f) maxSpeed = 1;
						else if (DotP < 0) maxSpeed = 0;
						else maxSpeed = Mathf.Clamp(DotP-0.8f,0,1);

						if (distanceToMe < 100)
						{
							if (this.slowNearPoint)
							{
								// Near a fixed point the factor is distance/speed; for example, 4
								// units at speed 10 gives 0.4.
								currentAcceleration = Mathf.Max(Mathf.Min(distanceToMe,speed),0)/speed;
								currentAcceleration = Mathf.Min(defaultAccel,currentAcceleration);
							}
							if(!posReachedCalled && distanceToMe <= 5)
							{
								posReachedCalled = true;
								this.shipAI.OnPositionReached();
							}
						}
					}
					direction = direction.normalized;					
				}
				
				break;
			case ShipFlyState.avoidCollision:
				
				// A missing obstacle resumes the earlier order; direction stays zero for this
				// frame.
				if (!collisionTarget)
				{
					PreviousState();
				} else {
					// Corvettes climb along their own up axis, and other hulls fly straight away
					// from the obstacle.
					if (this.hull.type == hullType.Corvette)
					{
						direction = this.transform.up;
						if (Time.time - this.orderTime > 0)
						{
							this.orderTime = Time.time + Rnd.R(1.0f,2.0f);
						}
					} else {
						direction = -(this.collisionTarget.transform.position - this.frontCollidePoint.position).normalized;
					}
				}
				break;
			case ShipFlyState.turn:
				if (this.targetObject != null)
				{
					direction = this.targetObject.transform.position - this.frontCollidePoint.position;
					distance = direction.sqrMagnitude;
					// 160000 is 400 squared, so the turn ends once the target ship is more than
					// 400 units away.
					if (distance > 160000)
					{
						PreviousState(); 
					}
				}
				else if (this.orderTime != 0 && (Time.time - this.orderTime > 0))
				{
					PreviousState();
				}
				// Steering uses lastDir, which RandomTurn set.
				direction = this.lastDir;
				break;
			case ShipFlyState.free:
				// A free ship drifts with zero heading, so the stick eases to 0, until orderTime
				// passes and a new turn starts.
				if (Time.time - this.orderTime > 0)
				{
					RandomTurn();
					direction = this.lastDir;
					this.headingDir = direction;
					return;
				}
				break;
			case ShipFlyState.back:
				// Heads toward the world origin.
				direction = (-this.frontCollidePoint.position).normalized;
				break;
			case ShipFlyState.forward:
				// Forward and backward fix vSpeed along the nose, and FixedUpdate skips turning in
				// these states.
				this.vSpeed = this.transform.forward*this.speed;
				if (this.orderTime != 0 && (Time.time - this.orderTime > 0))
				{
					PreviousState();
				}
				break;
			case ShipFlyState.backward:
				this.vSpeed = -this.transform.forward*this.speed;
				break;
		}
		this.headingDir = direction;
		// If this frame did not set vSpeed, velocity is realigned with the current nose; backward
		// is excluded so reverse motion persists.
		if (lastSpeed == this.vSpeed && state != ShipFlyState.backward) this.vSpeed = this.transform.forward*this.speed;
	}
	
	
	
	public void FixedUpdate() 
	{
		if (state != ShipFlyState.backward && state != ShipFlyState.forward) TurnTo(this.headingDir);
		// lastDir follows headingDir each step; in turn and free, Update feeds lastDir back as the
		// heading.
		lastDir = headingDir;
		if(!this._rigidbody.isKinematic) this._rigidbody.velocity = this.vSpeed*currentAcceleration;
		else this.transform.position = this.transform.position + this.vSpeed*currentAcceleration*Time.deltaTime;
	}
	
	public float GetCurrentSpeed()
	{
		// For example, a vSpeed of magnitude 10 at acceleration 0.5 reports 5.
		return vSpeed.magnitude*currentAcceleration;
	}
	
	private void TurnTo(Vector3 dir)
	{
		if (hold && currentAcceleration == 0) return;
				
		float directionY = 0.0f;
		float directionX = 0.0f;
		// Positive when the target is ahead. When it is behind, the stick yaws fully right with no
		// pitch.
		float directionZ = Vector3.Dot(this.frontCollidePoint.forward,dir);
		
		if (directionZ >= 0)
		{
			directionY = -Vector3.Dot(this.frontCollidePoint.up,dir);
			directionX = Vector3.Dot(this.frontCollidePoint.right,dir);
		} else {
			directionX = 1;
		}
		
		// Easing the stick at 4 × deltaTime per frame keeps the turning smooth.
		stick.x = Mathf.Lerp(stick.x,directionY,Time.deltaTime*4);
		stick.y = Mathf.Lerp(stick.y,directionX,Time.deltaTime*4);
		
		if (this.frontCollidePoint == this.transform)
		{
			this.transform.Rotate(stick * Time.deltaTime * turnSpeed);
		} else {
			
			// The pivot is the midpoint between the ship's origin and its front point.
			Vector3 vectorProj = this.frontCollidePoint.position - this.transform.position;
			this._lastRotatePoint = this.transform.position + vectorProj.normalized*vectorProj.magnitude/2;
			
			// Turn rate scales with |rSpeed|, so when the target moves behind, rSpeed heads for -1
			// and turning dips through zero first.
			int turnSign = directionZ <= 0 ? -1 : 1;
			
			if (dir.magnitude != 0) {
				rSpeed = Mathf.Lerp(rSpeed,turnSign,Time.deltaTime*(turnSpeed/10));
				this.transform.Rotate(stick * Time.deltaTime * turnSpeed * Mathf.Abs(rSpeed));
			} else {
				if (this.lastDir.magnitude > 0) this.rEasing = this.lastDir;
				// With no heading, rSpeed decays, and below 0.02 it snaps to 0 so the position
				// swing stops.
				if (Mathf.Abs(rSpeed) > 0.02f) {
					rSpeed = Mathf.Lerp(rSpeed,0,Time.deltaTime*(turnSpeed/10));
					this.transform.Rotate(stick * Time.deltaTime * turnSpeed * Mathf.Abs(rSpeed));
			  } else {
					rSpeed = 0.0f;
				}
			}
			
			// Also pulls the position toward the ship's origin rotated about the midpoint by the
			// stick angles, so the ship swings around that point.
			if (rSpeed != 0) this.transform.position = Vector3.Lerp(this.transform.position, RotatePointAroundPivot(this.transform.position, this._lastRotatePoint, this.stick), Time.deltaTime * turnSpeed * Mathf.Abs(rSpeed));
		}
	}
	
	private Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles) {
		Vector3 dir = point - pivot; // get point direction relative to pivot
		dir = Quaternion.Euler(angles) * dir; // rotate it
		point = dir + pivot; // calculate rotated point
		return point; // return it
	}
	
	private void ChangeState(ShipFlyState newstate)
	{
		// Re-entering the remembered state clears the memory, so toPoint→turn→toPoint leaves
		// lastState as turn, not toPoint.
		if (lastState == newstate) lastState = ShipFlyState.none;
		
		if (newstate != state) lastState = state;
		state = newstate;
		
		// Free state gets a deadline of Time.time plus Rnd.R(3f,5f) and forgets the previous
		// state.
		if(newstate == ShipFlyState.free)
		{
			this.orderTime = Time.time + Rnd.R(3f,5f);
			lastState = ShipFlyState.none;
		}
		
		posReachedCalled = false;
	}
	
	private void PreviousState()
	{
		// After an obstacle is gone, resuming avoidance becomes toPoint if any target point is
		// nonzero, else free.
		if (this.lastState == ShipFlyState.avoidCollision && !this.collisionTarget)
		{
			if (this.targetPoint.magnitude > 0 || this.targetAltPoint.magnitude > 0) this.lastState = ShipFlyState.toPoint;
			else this.lastState = ShipFlyState.free;
		}
		ChangeState(this.lastState);
	}
	
	private void RandomTurn()
	{
		float r = Rnd.R(-0.3f,0.2f)+0.1f;
		// Picks one of three headings — rightward, leftward or mostly vertical — each with
		// vertical offset r.
		if (Rnd.R(0,3)==0) this.lastDir = this.transform.right*0.9f - this.transform.up*r;
		else if (Rnd.R(0,2)==0) this.lastDir = -this.transform.right*0.8f - this.transform.up*r;
		else this.lastDir = this.transform.up*r;
		
		ChangeState(ShipFlyState.turn);
		
		// A turn out of free state ends after a deadline. Otherwise orderTime 0 keeps it until the
		// target ship is beyond 400 units or a new order arrives.
		if (this.lastState == ShipFlyState.free) this.orderTime = Time.time + Rnd.R(2f,3f);
		else this.orderTime = 0;
	}
	
	/// <summary>
	/// As an iterator, this runs only when started as a coroutine. Hits are ignored without shipAI,
	/// when shipAI.hitVurnelable is false, or during the 3-second immunity. A hit jolts the stick
	/// and flips between toPoint and turn.
	/// </summary>
	public IEnumerator Hit (DamageInfo info)
	{
		if (this.shipAI == null) yield break;
		if (!this.shipAI.hitVurnelable) yield break;
		if (this.immune) yield break;

		this.immune = true;
		this.stick = new Vector3(Random.Range(-1f,1f),Random.Range(-1f,1f),0.0f);
		if (this.state == ShipFlyState.toPoint)
		{
			this.ChangeState(ShipFlyState.turn);
		} else {
			this.ChangeState(ShipFlyState.toPoint);
		}
		
		
		yield return new WaitForSeconds(3);
		
		this.immune = false;
	}
	
	public void EngineOn()
	{
		this._hold = this.hold = false;
		
		int i = 0;
		for (i=0; i< engine.Length; ++i) engine[i].gameObject.SetActive(true);
		
		if (this.engineSFX) this.engineSFX.Play();

	}
	
	public void EngineOff()
	{
		this._hold = this.hold = true;
		// Engine objects stay active, and the acceleration eases down in Update.
		if (this.engineSFX) this.engineSFX.Stop();
	}
	
	public void SetAcceleration(float accel)
	{
		// Values above 1 * speedBoost decay at 30 per second; lower values ease back toward the
		// target.
		this.currentAcceleration = accel;
	}
	
	public void Boost(float boost)
	{
		this.speedBoost = Mathf.Clamp(boost,1f,2f);
	}
	
	public void AvoidCollision(GameObject go)
	{
		// Repeated reports of the same obstacle are ignored so they don't overwrite the remembered
		// state; null resumes the earlier order.
		if (this.collisionTarget == go) return;
		this.collisionTarget = go;
		if (go == null) PreviousState();
		else ChangeState(ShipFlyState.avoidCollision);
	}
	
	public void TowardShip(GameObject go)
	{
		if (go == null) 
		{
			this.targetObject = null;
			this.slowNearPoint = false;
			ChangeState(ShipFlyState.free);
		} else {
			// targetPoint is also stored, so resuming after avoidance picks toPoint.
			this.targetPoint = go.transform.position;
			this.targetObject = go;
			ChangeState(ShipFlyState.toPoint);
			this.slowNearPoint = false;
		}
	}
	
	public void TowardShip(GameObject go, bool slowNear)
	{
		this.TowardShip(go);
		this.slowNearPoint = slowNear;
	}
	
	public void TowardPosition(Vector3 point)
	{
		this.targetPoint = point;
		this.targetAltPoint = Vector3.zero;
		this.targetObject = null;
		this.slowNearPoint = false;
		// A zero vector means no destination, so the ship goes free.
		if (point.magnitude == 0) ChangeState(ShipFlyState.free);
		else ChangeState(ShipFlyState.toPoint);
	}
	
	public void TowardPosition(Vector3 point, Vector3 additionalPoint)
	{
		this.targetPoint = point;
		this.targetAltPoint = additionalPoint;
		this.targetObject = null;
		this.slowNearPoint = false;
		if (point.magnitude == 0) ChangeState(ShipFlyState.free);
		else ChangeState(ShipFlyState.toPoint);
	}
	
	public void TowardPosition(Vector3 point, bool slowNear)
	{
		this.TowardPosition(point);
		this.slowNearPoint = slowNear;
	}
	
	public void TowardPosition(Vector3 point, Vector3 additionalPoint, bool slowNear)
	{
		this.TowardPosition(point,additionalPoint);
		this.slowNearPoint = slowNear;
	}
	
	public void TowardPortal(GameObject go)
	{
		// The ship first flies to a point 250 units along the portal's up axis, on the side
		// opposite the approach (below when the approach dot up is ≥ 0), and 200 units back toward
		// the ship. It then flies to the portal's centre.
		var towardVector = (go.transform.position - this.frontCollidePoint.position).normalized;
		var dotpT = Vector3.Dot(towardVector, go.transform.up);
		var sN = dotpT >= 0 ? -1.0f : 1.0f;
		
		this.targetPoint = go.transform.position;
		this.targetAltPoint = go.transform.position+go.transform.up*250.0f*sN-towardVector*200;

		this.targetObject = null;
		this.slowNearPoint = false;

		ChangeState(ShipFlyState.toPoint);
	}
	
	public void TurnBack(bool back)
	{
		if (back) ChangeState(ShipFlyState.back);
		else PreviousState();
	}
	
	public void Backward()
	{
		ChangeState(ShipFlyState.backward);
	}
	
	public void Forward()
	{
		ChangeState(ShipFlyState.forward);
	}
	
	public void SetShipAI(ShipAI sAI)
	{
		this.shipAI = sAI;
		// Crew ships stop 30 units short of target ships when slowing instead of 10.
		if (shipAI.crewMemberID > 0)
		{
			this._nearestDistance = 30.0f;
		}
	}
}
