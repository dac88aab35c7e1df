// The cockpit's crew screens: the crew button (shown by the missions that bring a crew), the crew
// menu (a line per member, an empty line per open slot; a line's button selects its member) and the
// crew upgrade menu (a member's hp and damage skills, bought with crew points). Each screen's
// buttons are the menu kit's: Crew opens the crew menu, Close shuts it, Back returns to it.
using UnityEngine;

static partial class Scenes
{
	static void CrewMenus(GameObject cockpit)
	{
		var menu = Make.Add<CrewMenu>("CrewMenu", cockpit);
		GameObject m = menu.gameObject;
		menu.countText = Make.Text("Count", m);
		menu.infoText = Make.Text("Info", m);
		var line = Make.Add<CrewMenuLine>("Member", m);
		line.textName = Make.Text("Name", line.gameObject);
		// Child 1: the line's button, which CrewMenu greys and locks for a member that cannot be chosen.
		line.btn = Make.Add<MeshRenderer>("Button", line.gameObject).gameObject;
		line.btn.AddComponent<Collider>();
		Click(line.btn, m, "SelectMember");
		line.textStats = Make.Text("Stats", line.gameObject);
		menu.memberPrefab = line.gameObject;
		menu.emptyMemberPrefab = Make.Obj("EmptyMember", m);
		ShowHide(Button("Close", m, "tClose"), null, m);

		var upgrade = Make.Add<CrewUpgradeMenu>("CrewUpgrade", cockpit, false);
		GameObject u = upgrade.gameObject;
		upgrade.memberName = Make.Text("Name", u);
		upgrade.pointsText = Make.Text("Points", u);
		upgrade.barHP = Make.Add<MeshRenderer>("BarHP", u).gameObject;
		upgrade.barDMG = Make.Add<MeshRenderer>("BarDMG", u).gameObject;
		// A click on a skill's bar buys it, in the order of CrewMember.Upgrade: 0 hp, 1 damage.
		Click(upgrade.barHP, u, "Upgrade", 0);
		Click(upgrade.barDMG, u, "Upgrade", 1);
		ShowHide(Button("Back", u, "tBack"), m, u);
		menu.upgradeMenu = u;

		GameObject crew = Button("CrewButton", cockpit, "tCrew");
		crew.AddComponent<CrewButton>();
		ShowHide(crew, m, null);
	}
}

