/*
 * Runs the ship upgrade screen. Each child of pointsParent carries a ShipUpgradePart and an id in
 * its name; Init refreshes each part and shows a tick at max level or a plus otherwise. DoUpgrade
 * spends a point through PlayerUpgrade, updates the matching part, lets each WhenUpgrade model
 * recheck, and saves Profile. Start hides the menu after setup, and OnEnable rebuilds it each time
 * it is shown.
 */
using UnityEngine;

[System.Serializable]
public class ShipUpgradeMenu : MonoBehaviour
{
	public GameObject pointsParent;
	public Material checkboxPlus;
	public Material checkboxTick;
	public TextMesh pointText;
	public GameObject indicatorIcon;
	
	[Header("Visible parts")]
	public GameObject frontGun1;
	public GameObject frontGun2;
	public GameObject turretMount;
	public GameObject turretMain;
	public GameObject backGun1;
	public GameObject backGun2;
	
	private int points = 0;
	
	public void Awake()
	{
		Init();
	}
	
	public void Start()
	{
		RefreshPoints();
		this.gameObject.SetActive(false);
	}
	
	public void OnEnable()
	{
		Init();
		RefreshPoints();
	}
	
	private void Init()
	{
		for (var i=0; i<pointsParent.transform.childCount; ++i)
		{
			var child = pointsParent.transform.GetChild(i);
			// The name text from index 7 onward must be an integer or int.Parse throws; id 3 maps
			// to PlayerUpgrade index 2.
			var id = int.Parse(child.name.Substring(7,child.name.Length-7));
			var upgrade = (ShipUpgradePart)child.GetComponent(typeof(ShipUpgradePart));
			upgrade.ToggleUpgrade();
			// DontRequireReceiver avoids an error when the checkbox has no MUI_SetParam handler.
			upgrade.checkBoxObj.SendMessage("MUI_SetParam",id,SendMessageOptions.DontRequireReceiver);
			
			var level = PlayerUpgrade.GetUpgrade(id-1);
			var maxlevel = PlayerUpgrade.upgradeMaxLevel[id-1];
			((Renderer)upgrade.checkBoxObj.GetComponent(typeof(Renderer))).material = level >= maxlevel ? this.checkboxTick : this.checkboxPlus;
		}
	}
	
	public void ResetUpgrades()
	{
		// Clears and saves first, so Init and CheckVisualParts read the reset levels.
		PlayerUpgrade.Clear();
		Profile.Save();
		
		Init();
		CheckVisualParts();
		RefreshPoints();
	}
	
	public void DoUpgrade(int upgradeID)
	{
		// points comes from the last RefreshPoints.
		if (points <= 0) return;
		var upgrade = PlayerUpgrade.GetUpgrade(upgradeID-1);
		var maxupgrade = PlayerUpgrade.upgradeMaxLevel[upgradeID-1];
		
		if (upgrade >= maxupgrade) return;
		// This local copy is the new level and decides the checkbox material without rereading
		// PlayerUpgrade.
		upgrade += 1;
		
		PlayerUpgrade.UpgradeShip(upgradeID-1);
		RefreshPoints();
		
		for (var i=0; i<pointsParent.transform.childCount; ++i)
		{
			var child = pointsParent.transform.GetChild(i);
			var id = int.Parse(child.name.Substring(7,child.name.Length-7));
			if (id == upgradeID)
			{
				var upgrD = (ShipUpgradePart)child.GetComponent(typeof(ShipUpgradePart));
				upgrD.ToggleUpgrade();
				((Renderer)upgrD.checkBoxObj.GetComponent(typeof(Renderer))).material = upgrade >= maxupgrade ? this.checkboxTick : this.checkboxPlus;
				break;
			}
		}
		
		CheckVisualParts();
		Profile.Save();
		Voice.Play("u Ship upgraded");
	}
	
	private void CheckVisualParts()
	{
		//make parts visible
		((WhenUpgrade)frontGun1.GetComponent(typeof(WhenUpgrade))).CheckUpgrade();
		((WhenUpgrade)frontGun2.GetComponent(typeof(WhenUpgrade))).CheckUpgrade();
		((WhenUpgrade)turretMount.GetComponent(typeof(WhenUpgrade))).CheckUpgrade();
		((WhenUpgrade)turretMain.GetComponent(typeof(WhenUpgrade))).CheckUpgrade();
		((WhenUpgrade)backGun1.GetComponent(typeof(WhenUpgrade))).CheckUpgrade();
		((WhenUpgrade)backGun2.GetComponent(typeof(WhenUpgrade))).CheckUpgrade();
	}
	
	private void RefreshPoints()
	{
		// Negative totals show as 0, and the indicator appears only while points remain.
		this.points = Mathf.Max(0,PlayerUpgrade.GetUpgradePoints());
		this.pointText.text = this.points.ToString();
		this.indicatorIcon.SetActive(this.points > 0);
	}
}
