/*
 * Fires missiles or rockets from one or more barrel transforms, driven each frame by Update in one
 * of four modes: rocket lock-on, firing at an assigned target, manual fire-button shooting, or
 * automatic firing at the nearest ship found by ShipsManager. Update decides when firing is
 * allowed through the time field. Shoot culls distant shots, counts shots, plays sound round-robin
 * and kicks the recoil, then starts one SingleShoot coroutine per missile. SingleShoot takes a
 * missile from MissileManager, stamps its party and damage info, launches it from the current
 * barrel and shows that barrel briefly.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Cannon : MonoBehaviour { public bool 	isPlayer;
 
public bool 	aimAssists;
/// <summary>
/// Resolved in Awake; the party property reads through it, so it must be set before party is used.
/// </summary>
private Party _party;
public virtual eParty party { get { return _party.party; } }
	
//MISSILE
public GameObject	missile;	
public float 		shootDelay = 0.8f;
public int 		shootsInSeries = 3;
public bool 	shotAtTarget;

//ROCKET
public 	bool 	rocket;
public 	float 	targetingTime = 1;
public 	GameObject 	rocketCursor;

public 	TextMesh 		rocketText;
public 	TextMesh 		rocket2Text;
/// <summary>
/// Remaining rockets; a negative value is never decremented and so never reaches zero, while zero
/// makes Update stop firing.
/// </summary>
public 	int 		ammo = -1;

/// <summary>
/// Recoil transform pushed back by animDist on each shot and eased back to animStartZ in Update.
/// </summary>
public 	Transform 		anim;
	public 	float 		animDist = 0.03f;
	public float 		animStartZ;

public 	GameObject 		fire2;

private 	ShipsManager 		script;
	
/// <summary>
/// Flash objects that also give each shot's position and direction; kept hidden except for 0.07 s
/// after they fire.
/// </summary>
public 	Transform[] 		barrel;
/// <summary>
/// Minimum dot product between an aim direction and the direction to a target; 0.96 is about 16
/// degrees off axis.
/// </summary>
public 	float 		accuracy = 0.96f;
public 	Transform 		accuracyFrom;
public Rigidbody myShip;
private int laserDamage;
private int plasmaDamage;

public 	ParticleSystem 		targetingPrt;


/// <summary>
/// Shared by all cannons; while true, Update hides targeting visuals and skips firing.
/// </summary>
[System.NonSerialized]
public static bool holdFire;

public GameObject pTarget;
private GameObject aimAssistsTarget;
public InfoCursor infoCursorTargetter;
private int shoots;
/// <summary>
/// Rocket lock progress: 2 is idle, 1 is set when a target is found, and it counts down to 0, where
/// the lock completes.
/// </summary>
private float targeting = 2;
/// <summary>
/// Barrel the next SingleShoot fires from.
/// </summary>
private int bIndex;
/// <summary>
/// Time.time before which Update will not fire again.
/// </summary>
private float time;
private float side = -0.5f;

private AudioSource audios;
/// <summary>
/// Previous source, faded out in Update after Shoot moves to the next one.
/// </summary>
private AudioSource fadingAudio;

private AudioSource[] audioArr;
/// <summary>
/// Initial pitch and volume per source, so per-shot randomizing and the sfx slider scale from the
/// originals rather than from the last change.
/// </summary>
private float[] audioArrPitch;
private float[] audioArrVol;
private int audioIndex;
	
/// <summary>
/// Shows the second rocket counter and makes Shoot fire from every barrel at once; Print then
/// splits the count across both texts.
/// </summary>
public virtual void FireModeDouble()
{
	if(rocketText)	rocketText.gameObject.SetActive(true);
	singleFire = false;
	
	Print();
	Voice.Play("u Setup double rockets");
}

public virtual void FireModeSingle()
{
	if(rocketText)	rocketText.gameObject.SetActive(false);
	singleFire = true;
	
	Print();
	Voice.Play("u Setup single rockets");
}

private bool singleFire = true;
private bool laserCannon = false;


private 	float 		addRocketDistance;
private	float 		startAccuracy;
/// <summary>
/// Hides all barrels, falling back to this transform when none are assigned, and forces single fire
/// with fewer than two barrels.
/// </summary>
public virtual void Awake () 
{
	_party = Party.GetParty(transform);
	
	if(accuracyFrom == null)	accuracyFrom = transform;
	
	if(anim)	animStartZ = anim.localPosition.z;
	if(rocket && targetingPrt)
	{
		targetingPrtAudio = targetingPrt.GetComponent<AudioSource>();
		targetingPrt.gameObject.SetActive(false);
	}
	if(rocketText)	Print();
		
	int i;
	
	if(barrel.Length < 1)
	{
		barrel = new Transform[1];
		barrel[0] = transform;
	}
	
	for(i = 0; i < barrel.Length; i++)	barrel[i].gameObject.SetActive(false);
	
	if(barrel.Length < 2)	singleFire = true;
	
	if(fire2)	fire2.SetActive(false);
	foreach(Transform piece in barrel)	piece.gameObject.SetActive(false);
	if(party == eParty.none || party == eParty.all)	Debug.LogError("Wrong cannon party: "+party+" on model "+gameObject);
}

public virtual void OnEnable()
{
	foreach(Transform piece in barrel)	piece.gameObject.SetActive(false);
}




public virtual void SetAmmo(int i)
{
	ammo = i;
	Print();
}
/// <summary>
/// In single mode only rocket2Text shows the count; in double mode the odd rocket goes to
/// rocketText, e.g. ammo 5 shows 3 and 2.
/// </summary>
public virtual void Print()
{
	if(rocketText && rocket2Text)
	{
		if(singleFire)
		{
			rocketText.text = "";
			rocket2Text.text = ""+ammo;
		}
		else
		{
			rocketText.text = ""+(ammo/2 + ammo%2);
			rocket2Text.text = ""+(ammo/2);
		
		}
	}
}

public virtual void Start () 
{
	startAccuracy = accuracy;
	fadingAudio = null;
	// With no AudioSource on the object, adds a linear-rolloff one with the default clip and a
	// random lowered pitch, so Shoot has a sound to play.
	audios = GetComponent(typeof(AudioSource)) as AudioSource;
	if(!audios)
	{
		gameObject.AddComponent(typeof(AudioSource));
		audios = GetComponent(typeof(AudioSource)) as AudioSource;
		if(audios)
		{
			audios.playOnAwake = false;
			audios.volume = 0.6f;
			audios.rolloffMode = AudioRolloffMode.Linear;
			audios.maxDistance = audioDist;
			audios.pitch = Rnd.R(0.7f, 0.9f);
			audios.clip = Resources.Load("audio/shoot_default") as AudioClip;
		}
	}

	audioIndex = 0;
	// Every source on the object joins the round-robin used by Shoot.
	Component[] audiosArr = gameObject.GetComponents(typeof(AudioSource));
	audioArr = new AudioSource[audiosArr.Length];
	audioArrPitch = new float[audiosArr.Length];
	audioArrVol = new float[audiosArr.Length];
	for(int i=0; i<audiosArr.Length; i++)	
	{
		audioArr[i] = audiosArr[i] as AudioSource;
		audioArrPitch[i] = audioArr[i].pitch;
		audioArrVol[i] = audioArr[i].volume;
	}
	
	// Varies each cannon's delay by up to 10% either way.
	shootDelay *= Rnd.R(0.9f,1.1f);
	
	if(isPlayer)
	{
		// The laser cannon is recognized only by its object name; any other player cannon uses the
		// front cannon upgrades.
		laserCannon = transform.name == "LaserCannon";
		
		if(laserCannon)
		{
			if(PlayerUpgrade.GetUpgrade((int)PlayerUpgrade.upgradeFlags.backCannonDamage) != 0)	laserDamage = (int)PlayerUpgrade.GetUpgradeValue((int)PlayerUpgrade.upgradeFlags.backCannonDamage);
			
			// Speed upgrades are percentages cut from the delay, e.g. a value of 25 turns 0.8 s
			// into 0.6 s.
			if(PlayerUpgrade.GetUpgrade((int)PlayerUpgrade.upgradeFlags.backCannonSpeed) != 0)	shootDelay *= 1 - PlayerUpgrade.GetUpgradeValue((int)PlayerUpgrade.upgradeFlags.backCannonSpeed)/100f;
		}
		else
		{
			if(PlayerUpgrade.GetUpgrade((int)PlayerUpgrade.upgradeFlags.frontCannonDamage) != 0)	plasmaDamage = (int)PlayerUpgrade.GetUpgradeValue((int)PlayerUpgrade.upgradeFlags.frontCannonDamage);
			
			if(PlayerUpgrade.GetUpgrade((int)PlayerUpgrade.upgradeFlags.frontCannonSpeed) != 0)	shootDelay *= 1 - PlayerUpgrade.GetUpgradeValue((int)PlayerUpgrade.upgradeFlags.frontCannonSpeed)/100f;
		}
		
		if(rocket)
		{
			if(PlayerUpgrade.GetUpgrade((int)PlayerUpgrade.upgradeFlags.rocketsFastAim) != 0)	targetingTime *= 1 - PlayerUpgrade.GetUpgradeValue((int)PlayerUpgrade.upgradeFlags.rocketsFastAim)/100f;
			
			// Kept as a percentage and applied to each rocket in SingleShoot.
			if(PlayerUpgrade.GetUpgrade((int)PlayerUpgrade.upgradeFlags.rocketsDistance) != 0)	addRocketDistance = PlayerUpgrade.GetUpgradeValue((int)PlayerUpgrade.upgradeFlags.rocketsDistance);
		}
	}
	
	// Turns the lock time into a countdown rate for Update: 1 s reduced 20% by rocketsFastAim
	// becomes 0.8 s, a rate of 1.25 per second.
	targetingTime = 1/targetingTime;
	
	if(rocketText)	rocketText.gameObject.SetActive(false);
}

public virtual void Shoot()
{
	Shoot(null);
}

/// <summary>
/// Shots more than 2500 units from the main camera are skipped entirely, shot counter included.
/// </summary>
public virtual void Shoot(GameObject target)
{
	if(Vector3.SqrMagnitude(Camera.main.transform.position - transform.position) > 2500*2500)
		return;
		
	// Counts shots for the series pauses in Update.
	shoots++;

	if(singleFire)

		StartCoroutine(SingleShoot(target));

	else
	{
		// Each SingleShoot runs synchronously up to its wait, so its ammo decrement is seen by the
		// next check; with one rocket left only one fires.
		for(int i = 0; i < barrel.Length; i++)
			if(ammo != 0)	StartCoroutine(SingleShoot(target));
	}

	// Sound plays only within audioDist of the player; the previous source is handed to Update to
	// fade, which needs at least two sources.
	if((transform.position - Player.Pos()).sqrMagnitude < audioDist*audioDist)
	{
	audioIndex = (audioIndex+1)%audioArr.Length;
	
	if(audios && audioArr.Length > 1)	fadingAudio = audios;

		audios = audioArr[audioIndex];
		if(audios)
		{
			audios.volume = audioArrVol[audioIndex] * MUI_data.GetFloat(eSettingsSlider.sfx);
			audios.pitch = Rnd.R(audioArrPitch[audioIndex]-0.05f, audioArrPitch[audioIndex]+0.05f);
			// A source still playing is restarted rather than played again.
			if(audios.isPlaying)	audios.time = 0;
			else	audios.Play();
		}
	}
	
	if(anim)
	{
		// Pushes the recoil transform back by animDist at once.
		var zTar = animStartZ - animDist;
		var pos = anim.localPosition;
		pos.z = zTar;
		anim.localPosition = pos;
	}
	
	if(fire2)	fire2.SetActive(true);
}

private float 	audioDist = 200;
private float 	bip = 1;

public virtual void SetTarget(GameObject t)
{
	pTarget = t;
}

public virtual GameObject GetAimAssistentTarget()
{
	return aimAssistsTarget;
}

public virtual void UpdateDamage(int dmg)
{
	plasmaDamage += dmg;
}

public virtual void ResetAccuracy()
{
	accuracy = startAccuracy;
}

public virtual IEnumerator SingleShoot(GameObject target)
{
	barrel[bIndex].gameObject.SetActive(true);
	
	
  Missile m = MissileManager.Get(missile);
	if(m)
	{
		m.SetParty(party);
		Transform t = barrel[bIndex];

		Quaternion rot;
		// Aims straight at the target when shotAtTarget is set, otherwise along the barrel.
		if(shotAtTarget)	rot = Quaternion.LookRotation(target.transform.position - t.position, t.up);
		else	rot = barrel[bIndex].rotation;
		
		Vector3 vel;
		// The ship's velocity goes to the missile's Setup along with position and rotation.
		if(myShip)	vel = myShip.velocity; else	vel = Vector3.zero;
			
		if(rocket)
		{
			InitDamageInfo(m, 0, Weapon.rocketLauncher);
			if(addRocketDistance > 0)
				m.distance = ((Missile)missile.GetComponent(typeof(Missile))).distance * (1 + addRocketDistance/100);
			
			if(isPlayer && ammo == 1)
				Voice.Play("u Rockets out");
		}
		else
		{
			// Plasma and laser shots are given no target; only rockets pass one to Setup.
			target = null;
			InitDamageInfo(m, 0, Weapon.plasmaCannon);
		}
		
		// Non-rocket shots add upgrade damage; plasmaDamage also grows through UpdateDamage.
		if(!rocket)	
			if(!laserCannon)
					m.SetAdditionalDamage(plasmaDamage);
				else
					m.SetAdditionalDamage(laserDamage);

		m.Setup(t.position, rot, vel, target);
	}
	
	// The fired index is kept because bIndex moves on at once and other coroutines can advance it
	// during the wait.
	var firedBarrel = bIndex;
	bIndex = (bIndex+1)%barrel.Length;
	
	if(ammo > 0)
	{
		ammo--;
		Print();
	}
	
	// Barrel flash stays visible for 0.07 s.
	yield return new WaitForSeconds(0.07f);
	
	barrel[firedBarrel].gameObject.SetActive(false);
	if(fire2)	fire2.SetActive(false);
}

/// <summary>
/// Any player cannon is credited to the player whatever its party; others are enemy or ally by
/// party.
/// </summary>
public virtual void InitDamageInfo(Missile m, int dmg, Weapon wep)
{
	m.dmgInfo.damage = dmg;
	m.dmgInfo.weapon = wep;
	if(isPlayer)	
		m.dmgInfo.issuer = WeaponIssuer.player;
	else if(party == eParty.enemy)	
		m.dmgInfo.issuer = WeaponIssuer.enemy;
	else						
		m.dmgInfo.issuer = WeaponIssuer.ally;
}

public virtual void ChangeFireMode()
{
	singleFire = !singleFire;
}

public virtual void Update () 
{
	
	// Fading runs before the early return so a switched-out sound keeps fading while firing is
	// blocked; volume drops 4 per second, e.g. 0.6 in 0.15 s.
	if(fadingAudio)		if(fadingAudio.volume > 0)	fadingAudio.volume -= 4 * Time.deltaTime;	else	{fadingAudio.volume = 0; fadingAudio = null;}
	
	// With no ammo, the ship console open or holdFire set, visuals are hidden and nothing else
	// runs, recoil easing included.
	if( ammo == 0 || ShipConsole.IsVisible() || holdFire)
	{
	  if(targetingPrt)
		  targetingPrt.gameObject.SetActive(false);
		  
		if(rocketCursor)	rocketCursor.SetActive(false);
		return;	
	}
	
	if(anim)	
	{
		// Eases recoil toward its rest position by deltaTime*10 of the gap each frame.
		var z = Mathf.Lerp(anim.localPosition.z, animStartZ, Time.deltaTime*10);
		var pos = anim.localPosition;
		pos.z = z;
		anim.localPosition = pos;
	}

	if (time >= Time.time)	return;


	if(rocket)
	{
	
	  // Picks a ship within 800 units in the accuracy cone of accuracyFrom; the party searched is
	  // derived from this cannon's party.
	  GameObject target = ShipsManager.GetShip(transform.position, accuracyFrom.forward, accuracy, (eParty)(3-(int)party), isPlayer, 800);
	  
	 // A new target starts the lock: targeting goes from 2 to 1, the effect and first beep play,
	 // and bip schedules the next beep at 0.66.
	 if(targeting > 1 && target != null)
	 {
		 // Outside VR, or in VR with a joystick, the effect sits 4 units from the camera toward
		 // the target.
		 if(!Player.VR || (Player.VR && Player.useJoystick))
		 {
    	  var dir = target.transform.position - Camera.main.transform.position;
        targetingPrt.transform.position = Camera.main.transform.position + dir.normalized * 4;
        
        
        targetingPrt.transform.rotation = Quaternion.LookRotation(dir);
      }
		  targeting = 1;
		  targetingPrt.gameObject.SetActive(true);
		  targetingPrt.time = 0;
		  targetingPrt.Play();

		  targetingPrtAudio.Play();
		  bip = 0.66f;
	  }
	  else if(target != null && targeting > 0)
	  {
      // Counts down at targetingTime per second, beeping each time it drops below bip: 0.66, 0.33,
      // then 0.
      targeting -= Time.deltaTime * targetingTime;
      
      if(targeting < bip)
      {
      	targetingPrtAudio.Play();
      	bip -= 0.33f;
      }

		  if(!Player.VR || (Player.VR && Player.useJoystick))
		  {
    	  var dir1 = target.transform.position - Camera.main.transform.position;
        targetingPrt.transform.position = Camera.main.transform.position + dir1.normalized * 4;
      
     
        targetingPrt.transform.rotation = Quaternion.LookRotation(dir1);
      }
	  }
	  
	  // Losing the target or switching to another resets the lock to idle and hides the cursor.
	  if(target == null || pTarget != target)
	  {
	  	targeting = 2;
		  targetingPrt.gameObject.SetActive(false);
		  targetLocked = false;
		  rocketCursor.SetActive(false);
		}
	  
	  // Lock complete: outside VR, or with a joystick, the cursor is pinned to the target to await
	  // the button; VR without a joystick fires at once.
	  if(targeting <= 0)
    {
      targetingPrt.gameObject.SetActive(false);
      if(!Player.VR || (Player.VR && Player.useJoystick))
      { 
        targetLocked = true;
        var dir2 = target.transform.position - Camera.main.transform.position;
        rocketCursor.transform.position = Camera.main.transform.position + dir2.normalized * 4;
        rocketCursor.transform.rotation = Quaternion.LookRotation(dir2);
        // Zeroes roll so the cursor stays upright.
        var angles = rocketCursor.transform.localEulerAngles;
        angles.z = 0;
        rocketCursor.transform.localEulerAngles = angles;
        rocketCursor.SetActive(true);
      }
      else
      {
        Shoot(target);
        targeting = 2;
        time = Time.time + shootDelay;
      }
	  }
	  
	  if(!Player.VR || (Player.VR && Player.useJoystick))
	  {
	    // Keeps the locked cursor on the target and fires when the assigned fire button is
	    // pressed.
	    if(targetLocked)
      {
        var dir5 = target.transform.position - Camera.main.transform.position;

        rocketCursor.transform.position = Camera.main.transform.position + dir5.normalized * 4;
        rocketCursor.transform.rotation = Quaternion.LookRotation(dir5);
        var angles2 = rocketCursor.transform.localEulerAngles;
        angles2.z = 0;
        rocketCursor.transform.localEulerAngles = angles2;
        if(Buttons.GetFireButton(fireButton))
        {
          Shoot(target);
          targeting = 2;
          time = Time.time + shootDelay;
          targetLocked = false;
          rocketCursor.SetActive(false);
        }
      }
    }
	  
	  // Remembered so the next frame can tell whether the target changed.
	  pTarget = target;
	}
	
	else if(pTarget)
	{
		Vector3 t;
		
      // An assigned target is engaged only within 500 units of the first barrel; beyond that it is
      // checked again after 1 s.
      t = pTarget.transform.position - barrel[0].position;
      var distance = t.magnitude;
      
      if(distance < 500)
      {
        // Double mode waits one delay per barrel; after shootsInSeries shots an extra 1 s pause is
        // added and the count restarts.
        if(singleFire)	time = Time.time + shootDelay;
        else	time = Time.time + shootDelay*barrel.Length;
        
        if(shoots >= shootsInSeries)
        {
          time += 1.0f;
          shoots = 0;
        }
      
        // Fires only when the first barrel points within the accuracy cone, otherwise retries 0.5
        // s later.
        if(Vector3.Dot(t/distance, barrel[0].forward) > accuracy)
          Shoot(pTarget);
        else	time += 0.5f;
      }
      else	time = Time.time + 1;
	}
	else if(!Player.VR || (Player.VR && Player.useJoystick))
	{
	  // Keeps the info cursor's target only while it lies within the accuracy cone of
	  // accuracyFrom; GetAimAssistentTarget returns it.
	  if(aimAssists)
	  {
	    var t = infoCursorTargetter.pTarget;
	    if(t)
	    {
	      aimAssistsTarget = t.gameObject;
	      if(aimAssistsTarget)
	      {
	        Vector3 dir = (aimAssistsTarget.transform.position - transform.position).normalized;
	      
          if(Vector3.Dot(accuracyFrom.forward, dir) < accuracy)
          {
            aimAssistsTarget = null;
          }
        }
	    }
	    else	aimAssistsTarget = null;
	  }
		
    if(Buttons.GetFireButton(fireButton))
    {

      if(singleFire)	time = Time.time + shootDelay;
      else	time = Time.time + shootDelay*barrel.Length;
      
      // Manual fire has no series pause; the counter just restarts.
      if(shoots >= shootsInSeries)	shoots = 0;

      Shoot();
    }
  }
  else
  {
    // VR without a joystick fires automatically at a ship in the cone of this transform, with a
    // 0.6 s pause after each series.
    if(singleFire)	time = Time.time + shootDelay;
    else	time = Time.time + shootDelay*barrel.Length;
    
    if(shoots >= shootsInSeries)
    {
      time += 0.6f;
      shoots = 0;
    }
    
    pTarget = ShipsManager.GetShip(transform.position, transform.forward, accuracy, (eParty)(3-(int)party), isPlayer, 800);
    
    if(pTarget)
    {
      Shoot(pTarget);
      // Player cannons clear the target after firing so the next shot searches again instead of
      // entering the assigned-target branch.
      if(isPlayer)	pTarget = null;
    }
    else
    {
      // No target found restarts the series count.
      shoots = 0;
    }
  }
}

private bool targetLocked;
private AudioSource targetingPrtAudio;
public int fireButton = -1;

public virtual void Main () 
{
}
}
