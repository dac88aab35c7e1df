/*
 * Exercises saving, cloud-save conversion, ship upgrades and crew through the static Profile,
 * PlayerUpgrade, MissionCheckpoint and Crew state. The constructor empties that state. Tests then
 * change it through menus or direct calls, and Restart flushes preferences, resets the engine and
 * reloads the profile, so assertions after it see only what was written. The cloud tests feed JSON
 * saves to CloudSave_Game and compare them. The upgrade and crew tests build their screens and
 * wingman ships inactive, set their fields, then activate them.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Result = CloudSave_GameInterface.CompareSaveResult;

/// <summary>
/// Saving (job 7), the cloud-save bridge (8), the ship upgrades (10) and the crew (11), through the
/// objects that Host builds for them (Host/PilotMenuScene.cs) or that a mission carries.
/// </summary>
public class ProgressTests : EngineTest
{
	/// <summary>
	/// This cloud save is shared by several tests: mission 4, two of five upgrade slots set,
	/// checkpoint 1, three crew points and one member. That is the tuple (4, 2, 1, 3, 1) the import
	/// test expects.
	/// </summary>
	const string cloudSave = "{\"uid\":20240,\"csUID\":0,\"mission\":4,\"upgrade_points\":{\"upgrades\":[0,0,1,0,1]},\"cp\":1,"
		+ "\"crew\":{\"points\":3,\"members\":[{\"id\":1,\"hp\":100,\"damage\":100,\"skill_hp\":1,\"skill_dmg\":0}]}}";

	public ProgressTests()
	{
		// These statics carry over between tests, so each test starts with no save data and no
		// crew points pending.
		AntiCheat.Initialize();
		Profile.initialized = true;
		Profile.ClearSaveData();
		Crew.pointsToAdd = 0;
	}

	/// <summary>The game quits (the engine writes the preferences) and starts again, and the pilot menu loads the save.</summary>
	void Restart()
	{
		PlayerPrefs.Save();
		Engine.Reset(dataFolder);
		Profile.Load();
	}

	// ---- job 7: saving

	[Fact]
	public void ACheckpointAndAFinishedMissionAreSavedAsTheyHappen()
	{
		Profile.maxMission = 2;
		Profile.currentMissionIndex = 1;
		var checkpoint = Obj("Checkpoint", null).AddComponent<MissionCheckpoint>();
		checkpoint.infoText = Text("Info", checkpoint.gameObject);
		MissionCheckpoint.SetCheckpoint();
		Restart();
		Assert.True(MissionCheckpoint.HasCheckpoint() && MissionCheckpoint.HasCurrentMission());

		// The mission's end (Mission_N.TheEnd): the next one unlocked, its checkpoint dropped.
		MissionSelect.ActivateNextMission();
		// Save writes the unlocked mission 3, index 2 and the dropped checkpoint so they survive
		// the restart.
		Profile.Save();
		Restart();
		Assert.Equal(3, Profile.maxMission);
		Assert.Equal(2, Profile.currentMissionIndex);
		Assert.False(MissionCheckpoint.HasCheckpoint());
	}

	[Fact]
	public void TheCrewAndThePointsItEarnedComeBackOnTheNextStart()
	{
		Profile.GetCrew().AddMember(new CrewMember { id = 2, hp = 100, damage = 50, skill_hp = 1 });
		Crew.upgradePoints = 1;
		Crew.pointsToAdd = 2; // two kills in this mission (Hull.Hit)
		// Save folds the two pending points into upgradePoints and zeroes pointsToAdd, so 1 + 2 =
		// 3 points remain after the restart.
		Profile.Save();
		Assert.Equal(0, Crew.pointsToAdd);

		Restart();
		Assert.Equal(3, Crew.upgradePoints);
		CrewMember member = Profile.GetCrew().GetMemberByIndex(0);
		Assert.Equal((2, 100, 50, 1, 0), (member.id, member.hp, member.damage, member.skill_hp, member.skill_dmg));
		Assert.Equal(1, Profile.GetCrew().Count());
	}

	[Fact]
	public void DeletingTheSaveClearsMissionsUpgradesCheckpointAndCrew()
	{
		Profile.maxMission = 5;
		PlayerUpgrade.UpgradeShip(2);
		MissionCheckpoint.Load(4);
		Profile.GetCrew().AddMember(new CrewMember { id = 1 });
		Crew.upgradePoints = 2;
		Profile.Save();

		// Once Load runs, the in-memory values are back to their defaults (maxMission 1, no
		// upgrades, checkpoint or crew), and a restart finds no save at all.
		Profile.DeleteGameSave(false);
		Profile.Load(); // the pilot menu opened again in the same run
		Assert.Equal((1, 0, false, 0, 0), (Profile.maxMission, PlayerUpgrade.CountUsedUpgrades(),
			MissionCheckpoint.HasCheckpoint(), Profile.GetCrew().Count(), Crew.upgradePoints));
		Restart();
		Assert.False(Profile.HaveGameSave());
	}

	// ---- job 8: the cloud-save bridge

	[Fact]
	public void TheCloudLibraryExportsAndImportsTheGameSave()
	{
		var game = Obj("CloudSave", null).AddComponent<CloudSave_Game>();
		// No save yet: the export is a blank save without an id, and nothing is stored.
		Assert.Contains("\"uid\":0,", game.ExportGameSave());
		Assert.False(Profile.HaveGameSave());

		// Import stores the JSON as the game save; the restart proves it was written, not only
		// held in memory.
		game.ImportGameSave(cloudSave);
		Restart();
		Assert.Equal((4, 2, 1, 3, 1), (Profile.maxMission, PlayerUpgrade.CountUsedUpgrades(), MissionCheckpoint.GetSave(),
			Crew.upgradePoints, Profile.GetCrew().Count()));
		// 0, as is the csUID in the imported JSON.
		Assert.Equal(0u, game.GetSaveCloudUserId());
		Assert.Equal(Result.SAME, game.CompareSave(cloudSave, game.ExportGameSave()));
	}

	[Fact]
	public void CompareSaveTellsWhichSideIsNewerOrThatTheyDoNotMatch()
	{
		var game = Obj("CloudSave", null).AddComponent<CloudSave_Game>();
		string local = "{\"uid\":7,\"csUID\":0,\"mission\":5}", cloud = "{\"uid\":7,\"csUID\":0,\"mission\":3,\"cp\":2}";
		// Whitespace around the JSON does not count, and two blank strings are equal.
		Assert.Equal(Result.SAME, game.CompareSave(local, " " + local + "\n"));
		Assert.Equal(Result.SAME, game.CompareSave("", " "));
		// An empty local side against a cloud save is OUT_OF_DATE, and the reverse is UP_TO_DATE.
		Assert.Equal(Result.OUT_OF_DATE, game.CompareSave("", cloud));
		Assert.Equal(Result.UP_TO_DATE, game.CompareSave(local, ""));
		// Mission decides here: local mission 5 beats cloud mission 3 even though the cloud has a
		// checkpoint, and swapping the sides gives OUT_OF_DATE.
		Assert.Equal(Result.UP_TO_DATE, game.CompareSave(local, cloud));
		Assert.Equal(Result.OUT_OF_DATE, game.CompareSave(cloud, local));
		// Equal uid and mission give SAME here, even though only the second side has cp and it
		// lacks csUID.
		Assert.Equal(Result.SAME, game.CompareSave(local, "{\"uid\":7,\"mission\":5,\"cp\":1}"));
		// A blank save (no id yet) matches any other; two different ids or accounts do not.
		Assert.Equal(Result.OUT_OF_DATE, game.CompareSave("{\"uid\":0,\"mission\":1}", local));
		Assert.Equal(Result.INCOMPATIBLE, game.CompareSave(local, "{\"uid\":8,\"mission\":5}"));
		Assert.Equal(Result.INCOMPATIBLE, game.CompareSave("{\"uid\":7,\"csUID\":1}", "{\"uid\":7,\"csUID\":2}"));
	}

	[Fact]
	public void ThePreviewShowsMissionsAndFreePointsAndLeavesThePlayersUpgrades()
	{
		var game = Obj("CloudSave", null).AddComponent<CloudSave_Game>();
		// A local upgrade is bought so the preview can be shown to leave it untouched.
		PlayerUpgrade.UpgradeShip(4);
		Assert.Equal(Trl.Get("tSaveStatsMission") + "\n" + Trl.Get("tSaveStatsUpgradePoints"), game.GetSavePreviewLabels());
		// Reads the save's mission 4 and its two free upgrade points from the JSON without loading
		// it into the profile.
		Assert.Equal("4\n2", game.GetSavePreview(cloudSave));
		Assert.Equal(1, PlayerUpgrade.GetUpgrade(4));
		// A save of only whitespace counts as no save in the cloud.
		Assert.Equal(Trl.Get("tCloudNoSaveInCloudInfo"), game.GetSavePreview(" \n"));
	}

	// ---- job 10: the ship upgrades

	/// <summary>The pilot menu's upgrade screen as Host builds it (labels for the IDs given), opened by its button.</summary>
	static ShipUpgradeMenu OpenUpgradeScreen(params int[] ids)
	{
		Obj("Main Camera", null).AddComponent<Camera>().tag = "MainCamera";
		// Built inactive so every field is set before the menu's Awake and Start run.
		GameObject root = Obj("Menu", null, false);
		var menu = Obj("Upgrades", root).AddComponent<ShipUpgradeMenu>();
		menu.checkboxPlus = new Material("checkbox_plus");
		menu.checkboxTick = new Material("checkbox_tick");
		menu.pointText = Text("Points", menu.gameObject);
		menu.indicatorIcon = Obj("PointsIcon", menu.gameObject);
		menu.pointsParent = Obj("Parts", menu.gameObject);
		foreach (int id in ids)
		{
			GameObject go = Obj("Upgrade" + id, menu.pointsParent);
			go.AddComponent<LineRenderer>();
			var part = go.AddComponent<ShipUpgradePart>();
			part.upgradeID = id;
			part.lineJoint = Obj("Joint", go).transform;
			part.lineEnd = Obj("Label", go);
			part.lineEnd.transform.localPosition = new Vector3(1f, 0f, 0f);
			part.bkgObject = Obj("Background", part.lineEnd);
			part.title = Text("Title", part.lineEnd);
			part.desc = Text("Desc", part.lineEnd);
			part.checkBoxObj = Rendered("Checkbox", part.lineEnd);
			part.checkBoxObj.AddComponent<Collider>();
		}
		// These are flag values for the six ship parts, and both back guns use flag 7. Index 4
		// (backGun1) has visible false, so it shows while that upgrade is absent, and backGun2
		// shows once the upgrade is bought.
		var shown = new[] { 3, 4, 5, 6, 7, 7 };
		var parts = shown.Select((flag, i) => Rendered("Part" + i, menu.gameObject).AddComponent<WhenUpgrade>()).ToArray();
		for (int i = 0; i < parts.Length; i++) { parts[i].upgrade = (PlayerUpgrade.upgradeFlags)shown[i]; parts[i].visible = i != 4; }
		menu.frontGun1 = parts[0].gameObject; menu.frontGun2 = parts[1].gameObject; menu.turretMount = parts[2].gameObject;
		menu.turretMain = parts[3].gameObject; menu.backGun1 = parts[4].gameObject; menu.backGun2 = parts[5].gameObject;
		root.SetActive(true);
		Engine.Frames(1); // Start hides the screen
		menu.gameObject.SetActive(true);
		Engine.Frames(1);
		return menu;
	}

	static ShipUpgradePart Label(ShipUpgradeMenu menu, int id) { return menu.pointsParent.transform.Find("Upgrade" + id).GetComponent<ShipUpgradePart>(); }

	static bool Shown(GameObject part) { return part.GetComponent<Renderer>().enabled; }

	[Fact]
	public void AnUpgradeSpendsAPointRaisesItsLevelSavesAndShowsThePart()
	{
		Profile.maxMission = 2;
		ShipUpgradeMenu menu = OpenUpgradeScreen(3, 8);
		// maxMission 2 gives two points to spend.
		Assert.Equal("2", menu.pointText.text);
		Assert.True(Shown(menu.backGun1) && !Shown(menu.backGun2));

		// Upgrade ID 8 raises flag 7, backCannonDouble. IDs run one above their flag: ID 1 sets
		// GetUpgrade(0), and ID 4 sets GetUpgrade(3) in the next test.
		menu.DoUpgrade(8);
		ShipUpgradePart label = Label(menu, 8);
		Assert.Equal("1", menu.pointText.text);
		Assert.StartsWith(Trl.GetFormat("tShipUpgradeCurrentLevel", "1/1") + "\n", label.desc.text);
		// A bought top level shows the tick, and its collider is off, so the checkbox cannot be
		// clicked again.
		Assert.Same(menu.checkboxTick, label.checkBoxObj.GetComponent<Renderer>().material);
		Assert.False(label.checkBoxObj.GetComponent<Collider>().enabled);
		Assert.True(!Shown(menu.backGun1) && Shown(menu.backGun2) && !Shown(menu.frontGun1));

		Restart();
		Assert.Equal(1, PlayerUpgrade.GetUpgrade((int)PlayerUpgrade.upgradeFlags.backCannonDouble));
	}

	[Fact]
	public void WithoutAPointOrAtTheTopLevelNothingIsBoughtAndResetGivesThePointsBack()
	{
		Profile.maxMission = 2;
		ShipUpgradeMenu menu = OpenUpgradeScreen(1, 4);
		menu.DoUpgrade(1);
		menu.DoUpgrade(1); // the engine has one level only
		Assert.Equal((1, "1"), (PlayerUpgrade.GetUpgrade(0), menu.pointText.text));
		menu.DoUpgrade(4);
		menu.DoUpgrade(4); // no point left
		// With no points left, the points indicator is hidden.
		Assert.Equal((1, "0", false), (PlayerUpgrade.GetUpgrade(3), menu.pointText.text, menu.indicatorIcon.activeSelf));
		Assert.True(Shown(menu.frontGun1));

		// Reset returns both points, hides frontGun1 again and restores the plus checkbox, and the
		// cleared levels are saved.
		menu.ResetUpgrades();
		Assert.Equal((0, "2", false), (PlayerUpgrade.CountUsedUpgrades(), menu.pointText.text, Shown(menu.frontGun1)));
		Assert.Same(menu.checkboxPlus, Label(menu, 1).checkBoxObj.GetComponent<Renderer>().material);
		Restart();
		Assert.Equal(0, PlayerUpgrade.CountUsedUpgrades());
	}

	// ---- job 11: the crew (in flight)

	/// <summary>A mission's wingman ship waiting to be recruited ("army_Recruit" + its slot).</summary>
	static CrewMemberBehaviour Wingman(int slot, GameObject party)
	{
		// Created inactive so all components are wired before any Awake runs. The army_Recruit
		// plus slot name matters too: in the row test, an object with only such a name counts for
		// IsAnyRecruit.
		GameObject ship = Obj("army_Recruit" + slot, party, false);
		ship.AddComponent<Rigidbody>();
		ship.AddComponent<Hull>().immune = true;
		ship.AddComponent<Cannon>().barrel = new[] { Obj("Barrel", ship).transform };
		var engine = ship.AddComponent<ShipEngine>();
		engine.engineType = 0;
		engine.engine = new[] { Rendered("Engine", ship).transform };
		engine.engineSFX = ship.AddComponent<AudioSource>();
		ship.AddComponent<ShipAI>().crewMemberID = slot;
		ship.AddComponent<ScreenQuad>();
		var wingman = ship.AddComponent<CrewMemberBehaviour>();
		wingman.memberID = slot;
		wingman.recrute = true;
		wingman.recruteHP = 40;
		wingman.recruteDmg = 3;
		ship.SetActive(true);
		return wingman;
	}

	/// <summary>The flight's objects that the crew reads: the player's ship, the radar, the quad that marks ships.</summary>
	GameObject Flight()
	{
		Engine.AddResource("QuadPrefab", () => Rendered("Quad", null));
		return PlayersSide();
	}

	/// <summary>The cockpit's crew menu and crew upgrade menu, as the flight scene carries them.</summary>
	static CrewMenu CrewMenus()
	{
		GameObject root = Obj("Cockpit", null, false);
		var menu = Obj("CrewMenu", root).AddComponent<CrewMenu>();
		menu.countText = Text("Count", menu.gameObject);
		menu.infoText = Text("Info", menu.gameObject);
		GameObject line = Obj("Member", menu.gameObject);
		var row = line.AddComponent<CrewMenuLine>();
		row.textName = Text("Name", line);
		Rendered("Cover", line).AddComponent<Collider>();
		row.textStats = Text("Stats", line);
		row.btn = Obj("Button", line);
		menu.memberPrefab = line;
		menu.emptyMemberPrefab = Obj("Empty", menu.gameObject);
		var upgrade = Obj("CrewUpgrade", root, false).AddComponent<CrewUpgradeMenu>();
		upgrade.memberName = Text("Name", upgrade.gameObject);
		upgrade.pointsText = Text("Points", upgrade.gameObject);
		upgrade.barHP = Rendered("HP", upgrade.gameObject);
		upgrade.barDMG = Rendered("Damage", upgrade.gameObject);
		menu.upgradeMenu = upgrade.gameObject;
		root.SetActive(true);
		return menu;
	}

	[Fact]
	public void RecruitedWingmenAreListedAndCrewPointsFromCombatRaiseAMembersSkill()
	{
		GameObject party = Flight();
		CrewMemberBehaviour ana = Wingman(1, party), piotr = Wingman(2, party);
		Engine.Frames(1);
		// Recrute returns true for a new member. After the restart, the same slot returns false
		// because it is already in the crew.
		Assert.True(ana.Recrute() && piotr.Recrute());
		Crew.pointsToAdd = 1; // a kill
		Profile.Save(); // the mission's end

		// The next mission, after a restart, carries the wingmen's ships again: they are crew already.
		Restart();
		party = Flight();
		ana = Wingman(1, party);
		Wingman(2, party);
		Engine.Frames(1);
		Assert.False(ana.Recrute());
		CrewMenu menu = CrewMenus();
		CrewMenu.Show();
		// Two of five crew slots are filled, and the names come from tCrewMember plus the member
		// id.
		Assert.Equal("2/5", menu.countText.text);
		Assert.Equal(new[] { Trl.Get("tCrewMember1"), Trl.Get("tCrewMember2") },
			menu.GetComponentsInChildren<CrewMenuLine>().Select(l => l.textName.text));
		menu.SelectMember(1);
		var upgrade = menu.upgradeMenu.GetComponent<CrewUpgradeMenu>();
		Assert.True(!menu.gameObject.activeSelf && upgrade.gameObject.activeSelf);
		// This is the one point earned by the kill before the restart.
		Assert.Equal(Trl.Get("tUpgradePoints") + ": 1", upgrade.pointsText.text);

		Hull hull = ana.GetComponent<Hull>();
		int maxHP = hull.maxHP;
		// Upgrade(0) spends the only point on HP, so skill_hp becomes 1 and Ana's hull maxHP rises
		// by 40. Upgrade(1) then buys nothing.
		upgrade.Upgrade(0);
		upgrade.Upgrade(1); // no crew point left
		CrewMember member = Profile.GetCrew().GetMemberByIndex(0);
		Assert.Equal((1, 0, 0), (member.skill_hp, member.skill_dmg, Crew.upgradePoints));
		Assert.Equal(maxHP + 40, hull.maxHP);
		// The HP bar's _progress value is expected at 1/6 − 0.03, about 0.1367.
		Assert.Equal(1 / 6f - 0.03f, upgrade.barHP.GetComponent<Renderer>().material.GetFloat("_progress"), 4);
	}

	[Fact]
	public void WingmenFollowInARowJumpWithThePlayerAndOpenSlotsAreFound()
	{
		GameObject party = Flight();
		CrewMemberBehaviour ana = Wingman(1, party), piotr = Wingman(2, party), kenji = Wingman(3, party);
		Engine.Frames(1);
		Assert.True(ana.Recrute() && piotr.Recrute() && kenji.Recrute());
		GameObject[] recruits = { ana.gameObject, piotr.gameObject, kenji.gameObject };
		// All three ships are crew now, so none counts as a recruit; an extra object named
		// army_Recruit4 does.
		Assert.False(Profile.GetCrew().IsAnyRecruit(recruits));
		Assert.True(Profile.GetCrew().IsAnyRecruit(recruits.Append(Obj("army_Recruit4", null)).ToArray()));

		// In a row: Ana follows the player, Piotr follows Ana, Kenji follows Piotr; each starts facing away.
		Player.instance.transform.position = new Vector3(0f, 0f, -2000f);
		ana.transform.position = new Vector3(0f, 0f, 1000f);
		kenji.transform.position = new Vector3(0f, 0f, -1000f);
		piotr.transform.rotation = kenji.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		Engine.Run(6f);
		// Each wingman has moved toward the ship ahead of it: Ana down from z 1000 toward the
		// player, Piotr above 0, Kenji up from -1000.
		Assert.True(ana.transform.position.z < 1000f && piotr.transform.position.z > 0f && kenji.transform.position.z > -1000f);

		// The player's jump (Navigation): a wingman whose ship is away leaves no gap in the row.
		Player.instance.transform.position = new Vector3(0f, 0f, 1000f);
		piotr.gameObject.SetActive(false);
		// The jump places active wingmen 100 units apart behind the player along -z, skipping
		// inactive Piotr: 1000 − 100 = 900 for Ana, 900 − 100 = 800 for Kenji.
		Profile.GetCrew().DoHyperjump();
		Assert.Equal(new Vector3(0f, 0f, 900f), ana.transform.position);
		Assert.Equal(new Vector3(0f, 0f, 800f), kenji.transform.position);
	}
}
