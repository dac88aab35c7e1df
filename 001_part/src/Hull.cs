/*
 * Hit points and destruction for a non-player target. Awake translates the name, caches optional
 * companions, resolves the Party and makes sure an explosion prefab is set. Start fills HP and
 * registers the hull with ShipsManager. Hit subtracts damage and plays voice lines; below 1 HP,
 * death goes to the crew member or to Bum. Bum drops, explodes, notifies hitParent and listeners,
 * and destroys the object unless dontDestroy is set.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Hull : MonoBehaviour {
	public string myName;

	public bool immune;

	public bool dontTarget;

	public bool targetUpOnly;

	public Weapon weaponIssue;

	public bool addToRadar;

	public RadarType radarType;

	public bool addToInfoCursor;

	public hullType type;

	public bool onlyForPlayer;

	public bool dontDestroy;

	private Party _party;

	public int maxHP;

	public Hull hitParent;

	public GameObject expl;

	public GameObject listener;

	public GameObject secondListener;

	public GameObject destructionParent;

	private int HP;

	private ScreenQuad screenQuad;

	private bool protectSentenceSaid;

	private DamageInfo lastDamageInfo;

	private CrewMemberBehaviour crewMember;

	private ShipAI shipAI;

	public eVoiceHull voice;

	/// <summary>
	/// Bum runs once ChildrenDestroyed has brought this count below 1; each call takes off one.
	/// </summary>
	public int childrens;

	public virtual eParty party
	{
		get
		{
			return _party.party;
		}
	}

	public Hull()
	{
		weaponIssue = Weapon.all;
		addToInfoCursor = true;
		maxHP = 100;
		HP = 100;
		childrens = 1;
	}

	public virtual void Awake()
	{
		if (!string.IsNullOrEmpty(myName))
		{
			myName = Trl.Get(myName);
		}
		shipAI = (ShipAI)GetComponent(typeof(ShipAI));
		screenQuad = (ScreenQuad)GetComponent(typeof(ScreenQuad));
		crewMember = (CrewMemberBehaviour)GetComponent(typeof(CrewMemberBehaviour));
		_party = Party.GetParty(transform);
		if (expl)
		{
			FX_Effect effect = (FX_Effect)expl.GetComponent(typeof(FX_Effect));
			if (!effect)
			{
				Debug.LogError(gameObject.name + " wrong expl " + expl);
				expl = Resources.Load("Expl_Fighter") as GameObject;
			}
		}
		else
		{
			expl = Resources.Load("Effects/Expl_Fighter") as GameObject;
		}
	}

	public virtual void OnEnable()
	{
		if (addToRadar)
		{
			StartCoroutine(AddToRadar());
		}
	}

	public virtual eParty GetParty()
	{
		return _party.party;
	}

	public virtual IEnumerator AddToRadar()
	{
		// Radar registration waits one frame, and addToRadar is checked again before it runs.
		yield return null;
		if (addToRadar)
		{
			Radar.Add(gameObject, (int)radarType, party);
		}
	}

	public virtual void OnDisable()
	{
		if (addToRadar)
		{
			Radar.Remove(gameObject);
		}
	}

	public virtual void Start()
	{
		// HP is refilled here, so maxHP set before Start takes effect; AddMaxHP raises both
		// values.
		HP = maxHP;
		ShipsManager.Add(this);
		if (!immune && !expl)
		{
			Debug.LogError("EXpl missing " + gameObject.name);
		}
		if (party == eParty.all)
		{
			Debug.LogError("Wrong party: " + party + " on model" + gameObject);
		}
	}

	public virtual void Hit(DamageInfo damageInfo)
	{
		// A hit is ignored when the hull is immune, already dead, or the weapon doesn't match
		// weaponIssue. The result is cast to int, so with fractional damage, 100 - 12.7 gives 87.
		if (!immune && HP >= 1 && (weaponIssue == Weapon.all || weaponIssue == damageInfo.weapon))
		{
			lastDamageInfo = damageInfo;
			HP = (int)(HP - damageInfo.damage);
			if (crewMember)
			{
				PilotVoiceManager.Play(ePilotVoiceType.hit);
			}
			if (HP < 1)
			{
				if (damageInfo.issuer == WeaponIssuer.player)
				{
					if (shipAI)
					{
						Crew.pointsToAdd++;
					}
					if (voice != eVoiceHull.none)
					{
						// The key comes from the enum name with underscores made into spaces, so a
						// value A_B plays "u A B".
						string key = "u " + voice;
						key = key.Replace("_", " ");
						Voice.Play(key);
					}
				}
				else if (damageInfo.issuer == WeaponIssuer.ally)
				{
					if (shipAI)
					{
						PilotVoiceManager.Play(ePilotVoiceType.kill);
					}
					else
					{
						PilotVoiceManager.PlaySingle(ePilotVoiceType.kill, "Target down");
					}
				}
				// Crew members handle their own death, and Bum is not called for them.
				if (crewMember)
				{
					if (!crewMember.IsDead())
					{
						crewMember.OnDeath();
					}
				}
				else
				{
					Bum();
				}
			}
			else if (screenQuad && screenQuad.type == eQuadType.protect && !protectSentenceSaid && HP <= maxHP / 2)
			{
				protectSentenceSaid = true;
				Voice.Play("u Protect target");
			}
		}
	}

	public virtual void ChildrenDestroyed()
	{
		childrens--;
		if (childrens < 1)
		{
			Bum();
		}
	}

	public virtual void Bum()
	{
		// Receivers get Drop before the object is destroyed.
		gameObject.SendMessage("Drop", SendMessageOptions.DontRequireReceiver);
		if (expl)
		{
			FX_Manager.Get(expl, transform.position);
		}
		if (hitParent)
		{
			hitParent.ChildrenDestroyed();
		}
		if (destructionParent)
		{
			destructionParent.SetActive(true);
			destructionParent.transform.parent = transform.parent;
			if (lastDamageInfo != null)
			{
				destructionParent.SendMessage("ExplodeAtPoint", lastDamageInfo.point);
			}
		}
		// An objective with no listeners reports to the mission object instead.
		if (type == hullType.Objective && listener == null && secondListener == null)
		{
			MissionLoader.missionObject.SendMessage("OnDestroyObjective", gameObject, SendMessageOptions.DontRequireReceiver);
		}
		if (listener != null)
		{
			listener.SendMessage("OnDestroyObjective", gameObject, SendMessageOptions.DontRequireReceiver);
		}
		if (secondListener != null)
		{
			secondListener.SendMessage("OnDestroyObjective", gameObject, SendMessageOptions.DontRequireReceiver);
		}
		if (!dontDestroy)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual DamageInfo GetDamageInfo()
	{
		return lastDamageInfo;
	}

	public virtual void SetDamageInfo(DamageInfo dmgInfo)
	{
		lastDamageInfo = dmgInfo;
	}

	public virtual string GetName()
	{
		return ((!string.IsNullOrEmpty(myName)) ? myName : Trl.Get("t" + type));
	}

	public virtual string GetInfoText()
	{
		return (!immune) ? (Trl.Get("tHull") + ":     " + HP) : (Trl.Get("tHull") + ": " + Trl.Get("tImmune"));
	}

	public virtual float GetHPPercent()
	{
		// 1f forces float division; HP 50 of 200 gives 0.25.
		return 1f * HP / maxHP;
	}

	public virtual void AddMaxHP(int hp)
	{
		HP += hp;
		maxHP += hp;
	}
}
