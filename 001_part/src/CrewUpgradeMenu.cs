/*
 * Upgrade screen for one crew member. ShowMember must be called first to set memberID. Each
 * Upgrade call spends one point from the shared Crew.upgradePoints pool on the given skill, then
 * refreshes the points text and both bars.
 */
using UnityEngine;

[System.Serializable]
public class CrewUpgradeMenu : MonoBehaviour {
	
	public TextMesh memberName;
	public TextMesh pointsText;

	public GameObject barHP;
	public GameObject barDMG;

	private int memberID;

	
	virtual public void ShowMember (int id) {

		memberID = id;
		memberName.text = Trl.Get("tCrewMember"+id);

		UpdatePointsText();
		UpdateProgressBar();
	}


	
	virtual public void Upgrade (int skill) {

		Crew crew = Profile.GetCrew();

		// The call does nothing without points, so the pool never goes below zero.
		if(Crew.upgradePoints <= 0) return;
		crew.GetMemberByIndex(memberID - 1).Upgrade(skill);
		Crew.upgradePoints--;

		UpdatePointsText();
		UpdateProgressBar();
	}


	private void UpdatePointsText()
	{
		pointsText.text = Trl.Get("tUpgradePoints") + ": " + Crew.upgradePoints;
	}


	private void UpdateProgressBar()
	{

		CrewMember member = Profile.GetCrew().GetMemberByIndex(memberID - 1);

		// The skill is scaled by 6 with a small offset and clamped at zero: skill 3 gives 0.47,
		// and skill 0 gives 0.
		float value = Mathf.Max(member.skill_hp / 6.0f - 0.03f, 0);

		barHP.GetComponent<Renderer>().material.SetFloat("_progress", value);

		value = Mathf.Max(member.skill_dmg / 6.0f - 0.03f, 0);

		barDMG.GetComponent<Renderer>().material.SetFloat("_progress", value);

	}
}
