/*
 * Drives the player's ship rigidbody. FixedUpdate turns auto throttle or the player's throttle
 * into a speed fraction, caps it by Player.GetSpeed and SlowNearObject.GetSpeed, and pushes the
 * body forward with force maxSpeed times that fraction. Update scales the thrusters, turns the
 * ship toward a point set by FaceTowardPosition, and reads the throttle axis when throttle is
 * manual. Collisions above 10 send Hit to the ship, and a force pulls the body back once it leaves
 * Player.locationRadius.
 */
using UnityEngine;
using System.Collections;
//==============================================================================
public class FlyPlayer : MonoBehaviour {
	public Transform ship;
	[System.NonSerialized] public static Transform shipTransform;

	public float maxSpeed;
	/// <summary>
	/// Fraction of maxSpeed requested. FixedUpdate writes it, and Update reads it for the thruster
	/// scale, capped at 1.
	/// </summary>
	public float speedPercent;
	public bool autoSpeed;
	public TextMesh textSpeed;
	public TextMesh textThrottle;
	public Transform[] truster;
	/// <summary>
	/// Taken from the first thruster, so every thruster ends up at that thruster's original scale
	/// times the speed fraction.
	/// </summary>
	public Vector3 trusterScale;
	public AudioSource soundObject;
	public ThrottleSlider throttleSlider;

	int speed;
	LayerMask layerMask;
	AudioSource _audio;
	Rigidbody _rigidbody;
	Vector3 facePosition;
	float faceSpeed;
	float faceStartTime;
	float throttle, throttleSmoothed;
	string axis_V, axis_H, axis_Throttle;
	float inverseV;

//------------------------------------------------------------------------------
	public FlyPlayer() {
		maxSpeed = 80.0f;
		autoSpeed = true;
		axis_V = "";
		axis_H = "";
		axis_Throttle = "";
		inverseV = 1;
	}
//------------------------------------------------------------------------------
	public virtual void Awake () {
		_rigidbody = GetComponent(typeof(Rigidbody)) as Rigidbody;
		_audio = GetComponent(typeof(AudioSource)) as AudioSource;
		//Init truster scale
		trusterScale = truster[0].localScale;
		shipTransform = ship;
	}
	
//------------------------------------------------------------------------------
	public virtual void Start () {
		trusterScale = truster[0].localScale;
		SetMaxSpeed(maxSpeed);
		StartCoroutine(PrintSpeed());
		// Mask for the obstacle sphere cast in FixedUpdate. Adding the two single-layer masks acts
		// as a union of their bits.
		layerMask = LayerMask.GetMask("EnemyShip")+LayerMask.GetMask("SpaceStation");
		//Auto run
		if (Player.autoThrottle) textThrottle.gameObject.SetActive(false);
	}

//------------------------------------------------------------------------------
	public virtual IEnumerator PrintSpeed () {
		// Waits one frame before the first sample, then measures distance each second: a move of
		// 35 units shows 35, capped at maxSpeed.
		yield return null;
		Vector3 lastPos = transform.position;
		while (true) {
			//Plot speed
			speed = (int)Mathf.Min(maxSpeed, (lastPos-transform.position).magnitude);
			textSpeed.text = ""+speed;
			lastPos = transform.position;
			//Wait 1 second
			yield return new WaitForSeconds(1f);
		}
	}

//------------------------------------------------------------------------------
	public virtual void SetMaxSpeed (float speed) {
		maxSpeed = speed;

		//Upgrade Motor
		if (PlayerUpgrade.GetUpgrade((int)PlayerUpgrade.upgradeFlags.flySpeed) != 0) {
			// The upgrade value is a percentage, so a value of 25 turns a max speed of 80 into 80
			// * 1.25 = 100.
			maxSpeed = maxSpeed*( 1+PlayerUpgrade.GetUpgradeValue((int)PlayerUpgrade.upgradeFlags.flySpeed)/100f);
		}
	}

//------------------------------------------------------------------------------
	public virtual float GetCurrentSpeed () {
		return speed;
	}

//------------------------------------------------------------------------------
	public virtual void FaceTowardPosition (Vector3 pos) {
		facePosition = pos;
		faceSpeed = 0.01f;
		faceStartTime = Time.time;
	}

//------------------------------------------------------------------------------
	public virtual void FaceTowardPosition (Vector3 pos, float fSpeed) {
		facePosition = pos;
		faceSpeed = fSpeed;
		faceStartTime = Time.time;
	}

//------------------------------------------------------------------------------
	public virtual void OnCollisionEnter (Collision collision) {
		//Create damage info
		if (collision.relativeVelocity.magnitude > 10) {
			// Damage grows with impact speed: a relative velocity of 20 gives 10 + 20*2 = 50. Only
			// the first contact point is reported.
			DamageInfo info = new DamageInfo();
			info.damage = 10+collision.relativeVelocity.magnitude*2;
			info.weapon = Weapon.none;
			info.point = collision.contacts[0].point;
	
			//Apply damage
			ship.gameObject.SendMessage("Hit", info);
			soundObject.Play();
		}
	}

//------------------------------------------------------------------------------
	public virtual void Update () {
		//Truster Sclae
		float p = Mathf.Min(speedPercent,1.0f);
		foreach (Transform t in truster) t.localScale = trusterScale*p;

		//Exponential roation
		if (facePosition.magnitude > 0) {
			// A zero facePosition means no facing target. Roll is restored after the look
			// rotation, and the Lerp factor grows with time since the call, so at faceSpeed 0.01
			// it reaches 1 after 100 seconds.
			float recordZ = ship.localEulerAngles.z;
			ship.rotation = Quaternion.Lerp(ship.rotation, 
				Quaternion.LookRotation(facePosition - transform.position), (Time.time - faceStartTime)*faceSpeed);
			Vector3 angles = ship.localEulerAngles;
			angles.z = recordZ;
			ship.localEulerAngles = angles;
		}

		//Throttle Text
		if (!Player.autoThrottle) {
			float vertical = 0;
			if (Player.shiftJoystick) {
				if (axis_V != null) vertical = -Input.GetAxis(axis_V);
			} else {
				// The throttle axis is read only if it is set and differs from the pitch and yaw
				// axes.
				if (axis_Throttle != axis_V && axis_Throttle != axis_H && axis_Throttle != null) 
					vertical = -Input.GetAxis(axis_Throttle);
			}
			//Change Throttle and move throttle gauge
			if (vertical != 0) {
				float speed = 1.0f;
				// Full axis deflection moves the throttle one unit per second, kept within 0..1,
				// so holding it for half a second adds 0.5.
				throttle = Mathf.Min(throttle+vertical*Time.deltaTime*speed, 1.0f);
				throttle = Mathf.Max(throttle, 0);
			}
			textThrottle.text = Mathf.RoundToInt(throttle*100) + "%";
		}
	}

//------------------------------------------------------------------------------
	public virtual void SetThrottle (float val) {
		throttle = val;
		throttleSlider.UpdateSlider();
	}

//------------------------------------------------------------------------------
	public virtual float GetThrottle () {
		return throttle;
	}

	public virtual void AxesChanged () {
		//Vertical Axes height +
		axis_V = MUI_data.GetAxis(eSettingsAxes.pitch);
		axis_H = MUI_data.GetAxis(eSettingsAxes.yaw);
		axis_Throttle = MUI_data.GetAxis(eSettingsAxes.Throttle);
		inverseV = MUI_data.Get(eSettingsCheck.inverseV) ? -1 : 1;
	}

//------------------------------------------------------------------------------
	public virtual void FixedUpdate() {
		//Calculate new speed
		if (Player.autoThrottle) {
			// Auto throttle ramps up by 0.2 per second but drops at once to either cap when that
			// cap is lower.
			speedPercent = Mathf.Min(speedPercent + 0.2f*Time.deltaTime, Player.GetSpeed());
			speedPercent = Mathf.Min(speedPercent, SlowNearObject.GetSpeed());
		} else {
			//handle mobiles and joystick speed differently
			if (!Player.VR){
				// Each step closes 0.2*deltaTime of the gap to the throttle, so speed changes ease
				// in.
				throttleSmoothed = Mathf.Lerp (throttleSmoothed, throttle, 0.2f*Time.deltaTime);
				throttleSmoothed = Mathf.Min(throttleSmoothed, Player.GetSpeed());
				throttleSmoothed = Mathf.Min(throttleSmoothed, SlowNearObject.GetSpeed());
				speedPercent = throttleSmoothed;
			}else{
				speedPercent = Mathf.Min(throttle, Player.GetSpeed());
				speedPercent = Mathf.Min(speedPercent, SlowNearObject.GetSpeed());
			}
		}

		//Go slow when in Menu
		float chNewSpeed;
		if (ShipConsole.IsVisible() || CrewMenu.IsVisible()) chNewSpeed = 0;
		else chNewSpeed = maxSpeed*speedPercent; 
		
		//Check for upcoming obsticales
		if (Player.autoThrottle){
			Vector3 origin = ship.position+ship.forward*3;
			RaycastHit hit = new RaycastHit();
			int radius = Player.inBase ? 1 : 4;
			// The cast starts 3 units ahead, with radius 1 in base and 4 elsewhere. Its reach
			// grows with thrust: 80 gives 10 + 80/10 = 18 units. A hit zeroes speed for this step.
			if (Physics.SphereCast( origin, radius, ship.forward, out hit, 10+chNewSpeed/10, layerMask)) {
				speedPercent = 0;
				chNewSpeed = 0;
			}
		}
		
		//Sound
		_audio.volume = 0.03f + 0.1f * Mathf.Min(_rigidbody.velocity.magnitude/maxSpeed,1);
		
		//Set position
		if (autoSpeed) {
			//Set velocity along forward
			_rigidbody.velocity = ship.forward*Vector3.Dot(ship.forward, _rigidbody.velocity);
			// The line above has cut velocity down to its forward part, so the ship moves only
			// where it points.
			_rigidbody.AddForce(ship.forward*chNewSpeed);
		}

		//Play in a region --------------------------------------------
		float locationRadius = Player.locationRadius;
		// The pull toward the origin grows with the overshoot: 50 units past the radius gives a
		// force of 0.3 * 50 = 15.
		if (transform.position.magnitude > locationRadius) {
			//Turn around
			_rigidbody.AddForce((-transform.position/transform.position.magnitude) * 0.3f * 
				(transform.position.magnitude - locationRadius));
		}
	}
} //class
