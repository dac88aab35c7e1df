/*
 * Links a crew-slot ship to the profile's crew roster by memberID, which is 1-based, so the roster
 * index is always memberID-1. Awake looks up that entry, and an empty slot marks the ship as a
 * recruit candidate. Start then registers the ship on Radar, applies skill-scaled stats and picks
 * a ship to follow. Recrute fills an empty slot at runtime and turns the ship friendly. OnDeath
 * marks the member dead and asks the next living member to choose a new leader. Start must run
 * before Recrute, because SetStatsBySkill uses the hull and cannon that Start fetches.
 */
using UnityEngine;

[System.Serializable]
public class CrewMemberBehaviour : MonoBehaviour {

	public int memberID;
	public bool recrute;

	public  int recruteHP = 100;
	public  int recruteDmg = 100;

	private bool recruit;

	private ShipAI shipAI;
	private Hull hull;
	private Cannon cannon;


	static private CrewMemberBehaviour instance;
	private CrewMember myMember;



	public virtual void Awake () {

		instance = this;

		// A null result means the slot is still open, so the ship stays a recruit until Recrute
		// fills it.
		CrewMember member =  Profile.GetCrew().GetMemberByIndex(memberID-1);


		if(member == null)
		{

			recruit = true;

		}
		else
		{
			myMember = member;
			member.ship = this.gameObject;
			recruit = false;

			if(recrute)
			{
			}

		}


	}
	public virtual void OnDisable () {

		Radar.Remove(this.gameObject);

	}
	public virtual void Start () {

		shipAI = GetComponent<ShipAI>();
		hull = GetComponent<Hull>();
		cannon = GetComponent<Cannon>();


		// The ship is registered as neutral only when it is flagged recrute and has no roster
		// entry; every other case registers it as a friend.
		if(recrute && recruit) Radar.Add(this.gameObject, 1, eParty.none); else Radar.Add(this.gameObject, 4, eParty.friend);

		CrewMember member =  Profile.GetCrew().GetMemberByIndex(memberID-1);

		if(member != null)
		{
			member.ship = this.gameObject;
			SetStatsBySkill(member);
		}

		UpdateFollowing();

	}


	public virtual void SetStatsBySkill(CrewMember member)
	{
		// Base values are multiplied by the skill level: hp 100 at skill_hp 2 adds 200 max HP.
		hull.AddMaxHP(member.hp * member.skill_hp);
		cannon.UpdateDamage(member.damage * member.skill_dmg);
	}

//------------------Member update---------------------

	public virtual void UpdateFollowing()
	{

			Crew crew = Profile.GetCrew();

			GameObject target = null;

			// Walks earlier slots from nearest to farthest: memberID 3 checks roster indices 1,
			// then 0. memberID 1 skips the loop and follows the player.
			for( int i = memberID - 1; i > 0; i--) //For each member in Crew
			{

				var member = crew.GetMemberByIndex(i-1);

				if(member != null)
				{

					if(member.IsEqual(myMember))
					{
						continue;
					}
					// Dead or inactive ships are passed over, so a follower skips a gap in the
					// line.
					if(!member.isDead && member.ship.activeInHierarchy)
					{
						target = member.ship;
						shipAI.engine.TowardShip(target, true);
						break;
					}

				}

			}


			if(!target)
			{
				shipAI.engine.TowardShip(Player.gameObj, true);
			}

	}


	public virtual bool Recrute()
	{

		// Fails only when the slot is already filled and was not marked as a recruit in Awake.
		if(!recruit && Profile.GetCrew().GetMemberByIndex(memberID-1) != null) return false;

		CrewMember member = new CrewMember();
		member.hp = recruteHP;
		member.damage = recruteDmg;
		member.id = memberID;
		member.ship = this.gameObject;
		myMember = member;
		Profile.GetCrew().AddMember(member);
		recruit = false;

		//Убираем нейтральное состояние
		Radar.Remove(this.gameObject);
		Radar.Add(this.gameObject, 4, eParty.friend);

		SetStatsBySkill(member);
		UpdateFollowing();

		(GetComponent(typeof(ScreenQuad)) as ScreenQuad).enabled = false;

		return true;
	}



	public virtual void Hyperjump(float row)
	{
		Vector3 destination = Player.Pos();

		// Each row is 100 units behind the player along its facing: row 2 lands 200 units back.
		destination -= Player.Forward() * 100 * row;

		this.transform.position = destination;



	}



	public virtual void UpgradeHP(int hp)
	{
		hull.AddMaxHP(hp);
	}

	public virtual void UpgradeDMG(int dmg)
	{
		cannon.UpdateDamage(dmg);
	}

	public virtual void OnDeath()
	{
		Debug.Log(transform.name + " is dead");

		// isDead is set before the loop below, so the member woken there skips this ship when it
		// re-picks its leader.
		myMember.isDead = true;

		var crew = Profile.GetCrew();

		// Roster index i holds member ID i+1, so this scans the members after this one and wakes
		// only the first one still alive.
		for(int i = memberID; i < Crew.total; i++)
		{

			var member = crew.GetMemberByIndex(i);

			if(member != null && !member.isDead)
			{
				member.ship.SendMessage("UpdateFollowing", null);
				break;
			}
		}
		gameObject.SendMessage("JumpOut", 0f);
		cannon.ammo = 0;


		Radar.Remove(this.gameObject);
		PilotVoiceManager.Play(ePilotVoiceType.death);
		
	}

	public virtual bool IsDead()
	{
		// A ship with no roster entry counts as dead.
		return myMember != null ? myMember.isDead : true;
	}
}
