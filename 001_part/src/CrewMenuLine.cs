/*
 * Fills one roster row with the member's translated name and skill totals, and passes the 1-based
 * member ID to the row's button.
 */
using UnityEngine;

[System.Serializable]
public class CrewMenuLine : MonoBehaviour {

	private int id;

	public TextMesh textName;
	public TextMesh textStats;
	public GameObject btn;


	virtual public void Init (int mid) {

		Crew crew = Profile.GetCrew();

		CrewMember member = crew.GetMemberByIndex(mid - 1);

		id = mid;

		// With skill_hp 2 and skill_dmg 3, the row reads the power label, then "5 [2/3]".
		int stats = member.skill_hp + member.skill_dmg;

		textName.text = Trl.Get("tCrewMember" + id);
		textStats.text = Trl.Get("tCrewMenuPower") +" "+ stats + " [" + member.skill_hp + "/" +  member.skill_dmg + "]";

		btn.SendMessage("MUI_SetFunctionParam", id);
	}
}
