/*
 * Keeps a growable array of crew members with no two sharing an id, plus static upgrade-point
 * counters, and converts the crew to and from JSON. Init creates the empty array on demand, so
 * every accessor works before any Load or AddMember. Load empties the crew and rebuilds it through
 * AddMember, so a saved list with repeated ids keeps only the first of each. CompareSave and
 * GetSavePreview read saved JSON alone and judge a save only by its stored points value.
 */
using UnityEngine;
using System;

[Serializable]
public class Crew
{
	[NonSerialized]
	public static int total = 5; 					//max crew members
	
	[NonSerialized]
	public static int upgradePoints;	//available upgrade points
	
	[NonSerialized]
	public static int pointsToAdd;		//how much points to add for current avatar after death

	/// <summary>
	/// Stays null until Init runs. AddMember replaces it with a copy one element longer each time.
	/// </summary>
	private CrewMember[] crewMembers;



	/// <summary>
	/// Creates the array only when none exists, so calling it again keeps the current members.
	/// </summary>
	public virtual void Init()
	{
		if (crewMembers != null)
			return;
		crewMembers = new CrewMember[]{};
	}

	
	
	/// <summary>
	/// Leaves an empty array rather than null, so the next Init keeps it as it is.
	/// </summary>
	public virtual void Clear()
	{
		crewMembers = new CrewMember[]{};
	}

	
	
	public virtual void AddMember(CrewMember cm)
	{
		// Two members count as duplicates when IsEqual matches their ids. The member already in
		// the crew stays and the new one is ignored.
		Init();

		// don't allow to duplicate members
		for (int n = 0; n < crewMembers.Length; n++)
		{
			if (cm.IsEqual(crewMembers[n]))
				return;
		}

		// Grows the array by copying. With 2 members the new array has length 3, the loop copies
		// indices 0 and 1, and idx ends at 2, where cm is placed.
		CrewMember[] curArray = crewMembers;
		crewMembers = new CrewMember[curArray.Length + 1];
		int idx;
		for (idx = 0; idx < curArray.Length; idx++)
		{
			crewMembers[idx] = curArray[idx];
		}
		crewMembers[idx] = cm;
	}
	


	public virtual CrewMember GetMemberByIndex(int idx)
	{
		Init();
		// An index out of range, negative ones included, returns null instead of throwing.
		// IsAnyRecruit uses that null to detect a slot with no member.
		if (idx >= 0 && idx < crewMembers.Length)
			return crewMembers[idx];
		return null;
	}
	

	
	/// <summary>
	/// Returns true at the first object whose slot digit points past the current crew. Objects
	/// whose character at that position is not a digit are skipped.
	/// </summary>
	public virtual bool IsAnyRecruit(GameObject[] memberList)
	{
		bool isAtLeastOneEmpty = false;
		for (var i=0; i < memberList.Length; i++) 
		{
			// The digit at index 12 of a name like "army_Recruit3" is the slot; slot 3 maps to
			// member index 2. Names shorter than 13 characters throw.
			var indx = 0;				//"army_RecruitX"
			if (int.TryParse(memberList[i].transform.name.Substring(12,1), out indx))
			{
				CrewMember addingMember = GetMemberByIndex(indx - 1);
				if (addingMember == null)
				{
					isAtLeastOneEmpty = true;
					break;
				}
		    }
		}
		return isAtLeastOneEmpty;
	}

	
	
	public virtual int Count()
	{
		Init();
		return crewMembers.Length;
	}



	/// <summary>
	/// Only members whose ship exists and is active receive the message, and the position counts
	/// only those. With three members where the second ship is inactive, the first ship gets 1 and
	/// the third gets 2.
	/// </summary>
	public virtual void DoHyperjump()
	{
		Init();
		float nextPos = 1;
		for (int n = 0; n < crewMembers.Length; n++)
		{
			if (crewMembers[n].ship && crewMembers[n].ship.activeInHierarchy)
			{
				crewMembers[n].ship.SendMessage("Hyperjump", nextPos);
				nextPos += 1; 
			}
		}
	}
	
	

	/// <summary>
	/// Produces {"points": upgradePoints, "members": [...]}, with members in crew order.
	/// </summary>
	public virtual JSONObject GetSave()
	{
		Init();
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("points", upgradePoints);
		JSONObject jsonList = new JSONObject(JSONObject.Type.ARRAY);
		for (int n = 0; n < crewMembers.Length; n++)
		{
			jsonList.Add(crewMembers[n].GetSave());
		}
		json.AddField("members", jsonList);
		return json;
	}

	
	
	public virtual void Load(JSONObject jsonCrew)
	{
		Clear();
		Init(); // recreate crew
		
		// With no save object the crew stays empty and upgradePoints keeps its current value.
		if (!jsonCrew)
			return;
			
		jsonCrew.GetField(ref upgradePoints, "points");
		JSONObject jsonList = jsonCrew.GetField("members") as JSONObject;
		// If "members" is missing or is not an array, the crew stays empty while points are still
		// loaded.
		if (jsonList && jsonList.type == JSONObject.Type.ARRAY)
		{
			foreach(JSONObject jsonMember in jsonList.list)
			{
				CrewMember m = new CrewMember();
				m.Load(jsonMember);
				AddMember(m);
			}
		}
	}

	
	
	/// <summary>
	/// A missing save loses to a present one. Otherwise the higher points value wins, so 7 against
	/// 4 gives UP_TO_DATE, and equal points give SAME whatever the member lists hold.
	/// </summary>
	public static CloudSave_GameInterface.CompareSaveResult CompareSave(JSONObject jsonCrew1, JSONObject jsonCrew2)		// 0 = equal, 1 = first is newer, 2 = second is newer
	{
 		CloudSave_GameInterface.CompareSaveResult result;
		
		if (!jsonCrew1 || !jsonCrew2)
		{
			if (!jsonCrew1 && !jsonCrew2)
				result = CloudSave_GameInterface.CompareSaveResult.SAME;
			else if (jsonCrew1)
				result = CloudSave_GameInterface.CompareSaveResult.UP_TO_DATE;
			else
				result = CloudSave_GameInterface.CompareSaveResult.OUT_OF_DATE;
		}
		else
		{
			int points1 = 0;
			int points2 = 0;
			jsonCrew1.GetField(ref points1, "points");
			jsonCrew2.GetField(ref points2, "points");
			
       		if (points1 > points2)
				result = CloudSave_GameInterface.CompareSaveResult.UP_TO_DATE;
			else if (points2 > points1)
				result = CloudSave_GameInterface.CompareSaveResult.OUT_OF_DATE;
			else
				result = CloudSave_GameInterface.CompareSaveResult.SAME;
		}
		
		return result;
	}

	
	
	public static string GetSavePreview(JSONObject jsonCrew)
	{
		int points = 0;
		if (jsonCrew)
			jsonCrew.GetField(ref points, "points");
		// Adding the int to an empty string gives its decimal text, so no save object gives "0".
		return string.Empty + points;
	}
	
}
