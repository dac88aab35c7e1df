/*
 * Moves a pooled projectile, either in a straight line or homing toward a target, and retires it
 * when its range runs out or on a trigger hit. Setup places and activates the projectile, and
 * Update steers and moves it each frame. OnTriggerEnter either deflects it off Armor-tagged
 * colliders or sends Hit with its DamageInfo, spawns an explosion and hides it. Hidden marks it as
 * free for reuse.
 */
using UnityEngine;

[System.Serializable]
public class Missile : MonoBehaviour {
	
	public eMissileType type;
	public Color color;
	
	public float speed = 200f;
	
	public float damage = 100;
	public float distance = 800;
	public GameObject expl;
	public GameObject explLong;
		
	public DamageInfo dmgInfo;
	
	private Vector3 vSpeed;
	
	private GameObject target;
	private float rSpeed =1;
	
	private float time = 0.5f;
	private float collisionSkip;
	
	private float addDamage;
	
	private float targetOffset = 100;
	
	
	public Missile () {
	}
	
	
	public virtual void Awake () {
		dmgInfo = new DamageInfo();
	}
	
	public virtual bool Hidden () {
		return !gameObject.activeSelf;
	}
	
	public virtual void SetParty (eParty party) {
		if( party == eParty.friend ){
			gameObject.layer = 10;
		}else{
			gameObject.layer = 11;
		}
	}
	
	public virtual void Setup ( Vector3 pos, Quaternion rot, Vector3 vel, GameObject tar ) {
		gameObject.SetActive(true);
		target = tar;
		transform.rotation = rot;
		transform.position = pos;
		vSpeed = transform.forward * speed;
		
		// Rockets start with rSpeed and the offset at zero and a random 0.9 to 1.1 speed spread;
		// only a rocket given a target (Cannon's lock-on) is steered to it in Update.
		if( dmgInfo.weapon == Weapon.rocketLauncher ){
			targetOffset = 0;
			rSpeed = 0;
			
			vSpeed *= UnityEngine.Random.Range(0.9f,1.1f);
		}
		
		// Lifetime is range divided by speed: with the defaults, 800 / 200 gives 4 seconds. The
		// caller's velocity is added afterwards, so it does not change the lifetime.
		time = Time.time + distance/speed;

		vSpeed += vel;
	}
	
	public virtual void SetAdditionalDamage ( int dmg ) {
		addDamage = dmg;
	}
	
	public virtual void Hide () {
		gameObject.SetActive(false);
	}
	
	public virtual void OnTriggerEnter ( Collider other ) {
		dmgInfo.damage = damage+addDamage;
		dmgInfo.point = other.ClosestPointOnBounds(transform.position);
		
		if (dmgInfo.weapon != Weapon.rocketLauncher && other.gameObject.tag == "Armor"){
			// Non-rocket shots bounce off Armor: they are turned 130 degrees about x and keep
			// their speed.
			transform.Rotate(130,0,0);
			vSpeed = vSpeed.magnitude * transform.forward;
		}
		else{			
			other.gameObject.SendMessage("Hit", dmgInfo, SendMessageOptions.DontRequireReceiver);
			
			Bum();
			Hide();
		}
		
		collisionSkip = Time.time;
	}
	
	public virtual void Bum () {
		GameObject finalExpl = expl;
		
		// Beyond 350 units from the player, explLong is used when it is set. The effect is placed
		// one frame's travel back along the path.
		float dist = (Player.Pos() - transform.position).magnitude;
		if( dist > 350 && explLong != null ){
			finalExpl = explLong;
		}
		
		if( finalExpl ){
			FX_Manager.Get(finalExpl, transform.position-vSpeed*Time.deltaTime);
		}
	}
	
	public virtual void Update () {
		
		if( Time.time > time ){
			if( dmgInfo.weapon == Weapon.rocketLauncher ){
				Bum();
			}
			Hide();
		}
		
		if( target ){
			Vector3 _dir =  (target.transform.position - transform.position);
			float _mag = _dir.magnitude + 0.01f;
			
			// The turn rate grows as the target gets closer: at 100 units, rSpeed is 10. Adding
			// 0.01 keeps the division finite at zero distance. Homing resets vSpeed to forward *
			// speed, which drops the velocity added in Setup.
			rSpeed = 1000 / _mag;
			
			Quaternion _rotGoal = Quaternion.LookRotation(_dir);
			
			transform.rotation = Quaternion.Slerp(transform.rotation, _rotGoal, Time.deltaTime * rSpeed);
			
			vSpeed = transform.forward * speed;
			
			if( !target.activeInHierarchy ){
				target = null;
			}
		}
		
		transform.position = transform.position + (vSpeed*Time.deltaTime);
	}

}
