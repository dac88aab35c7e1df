/*
 * Crew roster screen. Enabling it rebuilds one row per crew slot from a filled or empty template,
 * stacks the rows downward and parents them to the menu. While the screen is shown the player is
 * switched off. Disabling it switches the player back on unless the upgrade menu has taken over.
 * SelectMember sends the chosen ID either to the mission script, once after SetScriptedSelect, or
 * to the upgrade menu, and then hides the screen.
 */
using UnityEngine;

[System.Serializable]
public class CrewMenu : MonoBehaviour {

	public GameObject memberPrefab;
	public GameObject emptyMemberPrefab;

	public TextMesh countText;
	public TextMesh infoText;

	public GameObject upgradeMenu;

    private GameObject[] list;

    static public CrewMenu instance;

	static private bool visible;

	private bool scriptedSelect;

	private string infoString;

	virtual public void Awake () {

			instance = this;

			infoText.text = string.Empty;

			gameObject.SetActive(false);

	}

	virtual public void OnEnable () 
	{
		// The templates are activated so that their clones come out active; they are hidden again
		// after the loop.
		memberPrefab.SetActive(true);
		emptyMemberPrefab.SetActive(true);

		visible = true;
		Player.TurnOff();

		// Rows from the previous opening are destroyed first, so rows never pile up.
		if(list != null)
		{
			for(var i = 0; i < list.Length; i++)
			{
				Object.Destroy(list[i]);
			}
		}


		int count = Profile.GetCrew().Count();

		list = new GameObject[Crew.total];


		for(int i = 0; i < Crew.total; i++)
		{
			CrewMember member =  Profile.GetCrew().GetMemberByIndex(i);

			if(member == null)
			{
				// Each slot sits 0.16 units lower along the template's up axis: slot 3 is 0.48
				// below the template.
				list[i] = Object.Instantiate(emptyMemberPrefab, emptyMemberPrefab.transform.position + emptyMemberPrefab.transform.up * (-0.16f * i), emptyMemberPrefab.transform.rotation);
			}
			else
			{

				list[i] = Object.Instantiate(memberPrefab, memberPrefab.transform.position + memberPrefab.transform.up * (-0.16f * i), memberPrefab.transform.rotation);

				if(member.disableSelection)
				{
					// The second child is the cover: turning off its collider blocks clicks, and
					// grey marks it as unselectable.
					var cover = (list[i].transform.GetChild(1) as Transform);
					(cover.GetComponent(typeof(Collider)) as Collider).enabled= false;
					(cover.GetComponent(typeof(Renderer)) as Renderer).material.SetColor("_Color", Color.grey);
					
				}

				list[i].SendMessage("Init", member.GetID(), SendMessageOptions.DontRequireReceiver);


			}
			list[i].transform.parent = this.transform;
		}

		memberPrefab.SetActive(false);
		emptyMemberPrefab.SetActive(false);

		countText.text = count + "/" + Crew.total;
		// Text queued through SetInfoText appears here and is cleared on disable, so it is shown
		// for one opening only.
		infoText.text = infoString;
	}


	virtual public void OnDisable ()
	{
		infoString = string.Empty;
		infoText.text = string.Empty;


		// When the upgrade menu is open, the player stays off and IsVisible keeps returning true.
		if(!upgradeMenu.activeInHierarchy)
		{
			visible = false;
			Player.TurnOn();
		}
	}

	virtual public void SelectMember(int id)
	{
		if(scriptedSelect)
		{
			MissionLoader.missionObject.SendMessage("OnMemberSelected", id);
			// A scripted selection is used once; the next pick goes to the upgrade menu again.
			scriptedSelect = false;
		}
		else
		{
			upgradeMenu.SetActive(true);
			upgradeMenu.SendMessage("ShowMember", id);
		}


		gameObject.SetActive(false);
	}


	static public bool IsVisible()
	{
		return visible;
	}


	static public void Show()
	{
		instance.gameObject.SetActive(true);
	}


	static public void SetScriptedSelect()
	{
		instance.scriptedSelect = true;
	}

	static public void SetInfoText(string text)
	{
		instance.infoString = Trl.Get(text);
	}
}
