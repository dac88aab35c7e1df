// The pilot menu's ship upgrade screen: the ship on display, its six parts that upgrades show, and
// one label per upgrade, pointing at the ship. The crew menus are not here: they stop the player's
// ship while open and hand the choice to the running mission, so they belong to the flight.
using UnityEngine;

static partial class Scenes
{
	static readonly PlayerUpgrade.upgradeFlags[] shipParts =
	{
		PlayerUpgrade.upgradeFlags.frontCannonDamage, PlayerUpgrade.upgradeFlags.frontCannonSpeed,
		PlayerUpgrade.upgradeFlags.backCannonDamage, PlayerUpgrade.upgradeFlags.backCannonSpeed,
		PlayerUpgrade.upgradeFlags.backCannonDouble, PlayerUpgrade.upgradeFlags.backCannonDouble,
	};

	static void PilotMenuExtras(GameObject menu, MenuControl control)
	{
		GameObject choose = control.modesControl.modes[0];
		var upgrades = Make.Add<ShipUpgradeMenu>("Upgrades", menu);
		upgrades.checkboxPlus = new Material("checkbox_plus");
		upgrades.checkboxTick = new Material("checkbox_tick");
		upgrades.pointText = Make.Text("Points", upgrades.gameObject);
		upgrades.indicatorIcon = Make.Obj("PointsIcon", upgrades.gameObject);
		upgrades.pointsParent = Make.Obj("Parts", upgrades.gameObject);
		for (int id = 1; id <= (int)PlayerUpgrade.upgradeFlags.num; id++) UpgradeLabel(upgrades.pointsParent, id);

		GameObject ship = Make.Obj("Ship", upgrades.gameObject);
		GameObject[] parts = new GameObject[shipParts.Length];
		string[] names = { "FrontGun1", "FrontGun2", "TurretMount", "TurretMain", "BackGun1", "BackGun2" };
		for (int i = 0; i < parts.Length; i++)
		{
			parts[i] = Make.Obj(names[i], ship);
			parts[i].AddComponent<MeshRenderer>();
			var when = parts[i].AddComponent<WhenUpgrade>();
			when.upgrade = shipParts[i];
			when.visible = i != 4; // the single rear gun gives way to the double one
		}
		upgrades.frontGun1 = parts[0]; upgrades.frontGun2 = parts[1]; upgrades.turretMount = parts[2];
		upgrades.turretMain = parts[3]; upgrades.backGun1 = parts[4]; upgrades.backGun2 = parts[5];

		ShowHide(Button("Upgrades", choose, "tUpgrades"), upgrades.gameObject, choose);
		ShowHide(Button("Back", upgrades.gameObject, "tBack"), choose, upgrades.gameObject);
	}

	/// <summary>One upgrade's label ("Upgrade" + its ID, as ShipUpgradeMenu reads it) and its line to the ship.</summary>
	static void UpgradeLabel(GameObject parent, int id)
	{
		bool left = id % 2 == 1;
		GameObject go = Make.Obj("Upgrade" + id, parent);
		go.transform.localPosition = new Vector3(left ? -0.3f : 0.3f, 0.5f - 0.08f * id, 0f);
		go.AddComponent<LineRenderer>();
		var part = go.AddComponent<ShipUpgradePart>();
		part.upgradeID = id;
		part.isLeft = left;
		part.lineJoint = Make.Obj("Joint", go).transform;
		part.lineEnd = Make.Obj("Label", go);
		part.lineEnd.transform.localPosition = new Vector3(left ? -1f : 1f, 0f, 0f);
		part.bkgObject = Make.Obj("Background", part.lineEnd);
		part.title = Make.Text("Title", part.lineEnd);
		part.desc = Make.Text("Desc", part.lineEnd);
		part.checkBoxObj = Make.Obj("Checkbox", part.lineEnd);
		part.checkBoxObj.AddComponent<MeshRenderer>();
		part.checkBoxObj.AddComponent<Collider>();
		Click(part.checkBoxObj, parent.transform.parent.gameObject, "DoUpgrade");
	}
}

