using UnityEngine;
using System;

[Serializable]
public class CrewMember
{
	/// <summary>
	/// Identity used for duplicate checks and save matching.
	/// </summary>
	public int id;	//for load/save during day time changes
	public int hp;  //primary hp of fighter
	public int damage;  
	public GameObject ship;	//flying object
	public int skill_hp;	//counter for upgrades
	public int skill_dmg;   //counter for upgrades
	public bool isDead;
	public bool disableSelection;



	public CrewMember()
	{
		hp = 25;	//default hp of fighter
		damage = 5;	//default damage of fighter
	}
	
	
	
	public virtual int GetID()
	{
		return id;
	}
	
	
	
	/// <summary>
	/// Upgrade sends the base hp or damage, not the new skill counter; skill 0 is hp, 1 is damage,
	/// anything else does nothing. Needs a ship assigned.
	/// </summary>
	public virtual void Upgrade(int skill)
	{
		switch(skill)
		{
		case 0: //hp
			skill_hp += 1;
			Debug.Log(ship.transform.name);

			ship.SendMessage("UpgradeHP", hp);
			break;
		case 1: //dmg 
			skill_dmg += 1;
			ship.SendMessage("UpgradeDMG", damage);
			break;
		}
	}



	public virtual bool IsEqual(CrewMember cm)
	{
		return id == cm.GetID();
	}

	
	
	public virtual JSONObject GetSave()
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("id", id);
		json.AddField("hp", hp);
		json.AddField("damage", damage);
		json.AddField("skill_hp", skill_hp);
		json.AddField("skill_dmg", skill_dmg);
		return json;
	}
	
	
	
	/// <summary>
	/// Fields absent from the json keep their current values, so a new member keeps 25 hp and 5
	/// damage.
	/// </summary>
	public virtual void Load(JSONObject jsonMember)
	{
		jsonMember.GetField(ref id, "id");
		jsonMember.GetField(ref hp, "hp");
		jsonMember.GetField(ref damage, "damage");
		jsonMember.GetField(ref skill_hp, "skill_hp");
		jsonMember.GetField(ref skill_dmg, "skill_dmg");
	}
	
}
