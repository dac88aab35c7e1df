using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The crew in flight (job 11): a mission's recruits, the cockpit's crew button, crew menu and crew
/// upgrade menu as Host builds them (Host/CrewScene.cs, CrewShip in Host/Prefabs.Missions.cs), and
/// the rules these rest on that ProgressTests leaves: which kills earn crew points, and a lost wingman.
/// </summary>
public class CrewFlightTests : EngineTest
{
	public CrewFlightTests()
	{
		AntiCheat.Initialize();
		Profile.initialized = true;
		Profile.ClearSaveData();
		Crew.pointsToAdd = 0;
		Player.TurnOn();
		typeof(CrewMenu).GetField("visible", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Engine.AddResource("QuadPrefab", () => Rendered("Quad", null));
		Engine.AddResource("Effects/Expl_Fighter", () => Effect("Expl_Fighter"));
		Engine.AddResource("Effects/JumpOut", () => new GameObject("JumpOut"));
	}

	static GameObject Effect(string name)
	{
		var go = new GameObject(name);
		go.AddComponent<AudioSource>();
		go.AddComponent<FX_Effect>().particle = new ParticleSystem[0];
		return go;
	}

	/// <summary>The player's ship, the radar, the wingmen's voices and the player's side.</summary>
	static GameObject Flight()
	{
		Obj("PilotVoiceManager", null).AddComponent<PilotVoiceManager>();
		return PlayersSide();
	}

	/// <summary>An AI fighter as Host's Ship builds it, with the given wingman slot (0: none).</summary>
	static ShipAI Ship(string name, GameObject parent, int slot)
	{
		GameObject go = Obj(name, parent, false);
		go.AddComponent<Rigidbody>();
		var hull = go.AddComponent<Hull>();
		hull.maxHP = 100;
		hull.expl = Resources.Load("Effects/Expl_Fighter") as GameObject;
		var engine = go.AddComponent<ShipEngine>();
		engine.speed = 40f;
		engine.frontCollidePoint = Obj("Front", go).transform;
		engine.engine = new[] { Rendered("Engine", go).transform };
		engine.engineSFX = go.AddComponent<AudioSource>();
		var ai = go.AddComponent<ShipAI>();
		ai.crewMemberID = slot;
		ai.cannon = go.AddComponent<Cannon>();
		ai.cannon.barrel = new[] { Obj("Barrel", go).transform };
		go.AddComponent<ShipJumpOut>().jumpOutFXprefab = Resources.Load("Effects/JumpOut") as GameObject;
		return ai;
	}

	/// <summary>A mission's recruit, "army_Recruit" + its slot (Host's CrewShip).</summary>
	static CrewMemberBehaviour Wingman(int slot, GameObject party)
	{
		GameObject ship = Ship("army_Recruit" + slot, party, slot).gameObject;
		ship.AddComponent<ScreenQuad>();
		var wingman = ship.AddComponent<CrewMemberBehaviour>();
		wingman.memberID = slot;
		wingman.recrute = true;
		ship.SetActive(true);
		return wingman;
	}

	static void Kill(GameObject ship, WeaponIssuer issuer)
	{
		ship.SendMessage("Hit", new DamageInfo { damage = 1000, issuer = issuer });
	}

	/// <summary>The cockpit's crew screens as Host/CrewScene.cs builds them.</summary>
	static (GameObject, CrewMenu, CrewUpgradeMenu) Cockpit()
	{
		GameObject cockpit = Obj("Cockpit", null, false);
		var menu = Obj("CrewMenu", cockpit).AddComponent<CrewMenu>();
		GameObject m = menu.gameObject;
		menu.countText = Text("Count", m);
		menu.infoText = Text("Info", m);
		var line = Obj("Member", m).AddComponent<CrewMenuLine>();
		line.textName = Text("Name", line.gameObject);
		line.btn = Rendered("Button", line.gameObject);
		line.btn.AddComponent<Collider>();
		line.textStats = Text("Stats", line.gameObject);
		menu.memberPrefab = line.gameObject;
		menu.emptyMemberPrefab = Obj("EmptyMember", m);
		Switch(Obj("Close", m), null, m);
		var upgrade = Obj("CrewUpgrade", cockpit, false).AddComponent<CrewUpgradeMenu>();
		GameObject u = upgrade.gameObject;
		upgrade.memberName = Text("Name", u);
		upgrade.pointsText = Text("Points", u);
		upgrade.barHP = Rendered("BarHP", u);
		upgrade.barDMG = Rendered("BarDMG", u);
		Switch(Obj("Back", u), m, u);
		menu.upgradeMenu = u;
		GameObject button = Obj("CrewButton", cockpit);
		button.AddComponent<CrewButton>();
		Switch(button, m, null);
		cockpit.SetActive(true);
		return (button, menu, upgrade);
	}

	static void Switch(GameObject button, GameObject show, GameObject hide)
	{
		var click = button.AddComponent<MUI_click_ShowHide>();
		click.show = show;
		click.hide = hide;
	}

	static void Click(string button) { GameObject.Find("Cockpit/" + button).SendMessage("Click"); }

	[Fact]
	public void RecruitsAreUpgradedFromTheCockpitWithThePointsThatThePlayersKillsEarned()
	{
		GameObject party = Flight();
		var (button, menu, upgrade) = Cockpit();
		CrewMemberBehaviour ana = Wingman(1, party), piotr = Wingman(2, party);
		GameObject enemy = Ship("Fighter", null, 0).gameObject;
		enemy.SetActive(true);
		Engine.Frames(1);
		Assert.False(button.activeSelf || menu.gameObject.activeSelf || upgrade.gameObject.activeSelf);

		// Mission_10 at the stranded pilots: both join the crew and the crew button shows.
		Assert.True(ana.Recrute() && piotr.Recrute());
		CrewButton.Show();
		// The player's shot destroys the fighter: a crew point, banked at the mission's end.
		Kill(enemy, WeaponIssuer.player);
		Profile.Save();
		Assert.Equal(1, Crew.upgradePoints);

		// The crew button opens the list and holds the ship; a line's button opens its member's skills.
		button.SendMessage("Click");
		Assert.Equal("2/5", menu.countText.text);
		Assert.True(CrewMenu.IsVisible() && !Player.CanTurn());
		menu.SelectMember(2);
		Assert.Equal(Trl.Get("tCrewMember2"), upgrade.memberName.text);
		int maxHP = piotr.GetComponent<Hull>().maxHP;
		upgrade.Upgrade(0);
		Assert.Equal(maxHP + piotr.recruteHP, piotr.GetComponent<Hull>().maxHP);
		Assert.True(CrewMenu.IsVisible() && !Player.CanTurn());

		// Back to the list, which shows the new skill; closing it gives the ship back to the pilot.
		Click("CrewUpgrade/Back");
		Engine.Frames(1);
		Assert.Equal(Trl.Get("tCrewMenuPower") + " 1 [1/0]", menu.GetComponentsInChildren<CrewMenuLine>()[1].textStats.text);
		Click("CrewMenu/Close");
		Assert.True(!menu.gameObject.activeSelf && !CrewMenu.IsVisible() && Player.CanTurn());
	}

	[Fact]
	public void OnlyThePlayersKillsOfAIShipsEarnCrewPoints()
	{
		Flight();
		GameObject byAlly = Ship("Fighter", null, 0).gameObject, byPlayer = Ship("Fighter", null, 0).gameObject;
		GameObject satellite = Obj("Satellite", null);
		satellite.AddComponent<Hull>().expl = Resources.Load("Effects/Expl_Fighter") as GameObject;
		byAlly.SetActive(true);
		byPlayer.SetActive(true);
		Engine.Frames(1);
		Kill(byAlly, WeaponIssuer.ally);
		Kill(satellite, WeaponIssuer.player);
		Assert.Equal(0, Crew.pointsToAdd);
		Kill(byPlayer, WeaponIssuer.player);
		Kill(byPlayer, WeaponIssuer.player); // already down: no second point
		Assert.Equal(1, Crew.pointsToAdd);
	}

	[Fact]
	public void ALostWingmanJumpsOutAndTheOneBehindFollowsThePlayer()
	{
		GameObject party = Flight();
		CrewMemberBehaviour ana = Wingman(1, party), piotr = Wingman(2, party);
		Engine.Frames(1);
		Assert.True(ana.Recrute() && piotr.Recrute());
		FieldInfo target = typeof(ShipEngine).GetField("targetObject", BindingFlags.NonPublic | BindingFlags.Instance);
		ShipEngine piotrsEngine = piotr.GetComponent<ShipEngine>();
		Assert.Same(ana.gameObject, target.GetValue(piotrsEngine));

		Kill(ana.gameObject, WeaponIssuer.enemy);
		Assert.True(ana.IsDead() && Profile.GetCrew().GetMemberByIndex(0).isDead);
		Assert.Same(Player.gameObj, target.GetValue(piotrsEngine));
		Assert.Equal(0, ana.GetComponent<Cannon>().ammo);
		// Not blown up: it jumps out and is gone from the flight (Mission_10 fails when both are gone).
		Engine.Run(3f);
		Assert.True(ana != null && !ana.gameObject.activeSelf);
		Assert.False(piotr.IsDead());
	}
}
