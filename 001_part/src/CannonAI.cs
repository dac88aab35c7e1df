/*
 * Turns a turret and its barrel toward a ship found through ShipsManager and hands that ship to
 * the Cannon, which does the firing. Update yaws the turret and pitches the barrel a step each
 * frame in proportion to how far off the target is, and drops the target when it leaves range,
 * goes behind the turret or the party changes.
 */
using UnityEngine;

[System.Serializable]
public class CannonAI : MonoBehaviour { 
public GameObject 		pEnemy;
private Party _party;
public virtual eParty party { get { return _party.party; } }
private eParty lastParty;

public 	Transform 		pTurret;
public 	Transform 		pBarrel;

private 	float 		range = 500;
public	float 		rotateSpeed = 100;
public	Vector2 limitYAngle;
public 	Cannon 		cannon;

/// <summary>
/// Next Time.time for a search, stored whole: a 1 s delay from 3.7 s resumes at 4 s.
/// </summary>
private int time;
private float rangeSqr;
private float delay = 1;

public virtual void Awake()
{
	_party = Party.GetParty(transform);
	lastParty = party;
	rangeSqr = range * range;
  var barrelAngles = pBarrel.localEulerAngles;
  barrelAngles.x = 359;
  pBarrel.localEulerAngles = barrelAngles;

	if(party == eParty.none || party == eParty.all)	Debug.LogError("Wrong cannonAI party: "+party+" on model "+gameObject);
	if(!cannon)	cannon = pBarrel.GetComponent(typeof(Cannon)) as Cannon;
}
public virtual void SetCannonAITarget(GameObject tar)
{
  pEnemy = tar;
  cannon.SetTarget(pEnemy);
}

public virtual void SetCannonAccuracy(float val)
{
  cannon.accuracy = val;
}

public virtual void ResetCannonAccuracy()
{
	cannon.ResetAccuracy();
}

public virtual void Update () 
{
	if(time > Time.time)	return;

	if(lastParty != party)
	{
		lastParty = party;
		pEnemy = null;
	}

	if(!pEnemy)
	{
		// Searches within 450 units, nine tenths of the range, so a new ship starts inside the 500
		// range check below.
		pEnemy = ShipsManager.GetShip(transform.position, transform.up, 0, (eParty)(3-(int)party), false, range*0.9f);
		cannon.SetTarget(pEnemy);
	}
	
	if(!pEnemy)
	{
		time = (int)(Time.time + delay);

		return;
	}		

	Vector3 ePos = pEnemy.transform.position - pBarrel.position;
	
	if(ePos.sqrMagnitude > rangeSqr)
	{
		time = (int)(Time.time + delay);

		pEnemy = null;
		return;
	}
	
	float dot = Vector3.Dot(pTurret.up, ePos);
	
	//If enemy is behind turret
	if(dot < 0)
	{
		time = (int)(Time.time + delay);

		pEnemy = null;
		return;
	}
	
	ePos = ePos.normalized;

	dot = Vector3.Dot(pTurret.right, ePos);

	// Yaw speed scales with the sideways part of the direction, slowing as the turret lines up.
	pTurret.Rotate(0, dot*Time.deltaTime*rotateSpeed, 0);
	
	// A zero limitYAngle leaves yaw unclamped.
	if(limitYAngle.magnitude > 0)
	{
		float y = Mathf.Clamp(pTurret.localEulerAngles.y, limitYAngle.x, limitYAngle.y);
		Vector3 turretAngles = pTurret.localEulerAngles;
    turretAngles.y = y;
    pTurret.localEulerAngles = turretAngles;
	}
	
	dot = Vector3.Dot(pBarrel.up, ePos);
	
	pBarrel.Rotate(-dot*Time.deltaTime*rotateSpeed, 0, 0);
  // Barrel pitch is held between local angles of 280 and 355 degrees.
  float x = Mathf.Clamp(pBarrel.localEulerAngles.x, 280, 355);
  Vector3 barrelAngles = pBarrel.localEulerAngles;
  barrelAngles.x = x;
  pBarrel.localEulerAngles = barrelAngles;
}


public virtual void Main () 
{
}
}
