// The space battle's prefabs: one battle logic per battle type ("SpaceBattle/<type name>", as
// SpaceBattle.Start loads it) and the pieces that the SpaceBattle object of the scene names (the
// station to protect, an asteroid, the crates to collect).
// A logic is a SpaceBattleLogic whose first child holds its conditions (saved inactive) and whose
// second child holds its squadrons; its actions lie in a third child, each saved inactive until a
// condition or another action calls it.
using UnityEngine;

static partial class Prefabs
{
	public static void RegisterBattle()
	{
		Add("SpaceBattle/protectStation", ProtectStation);
		Add("SpaceBattle/collectCrates", CollectCrates);
		Add("SpaceBattle/Station", Station);
		Add("SpaceBattle/Asteroid", () => Piece("Asteroid"));
		Add("SpaceBattle/Boxes", Boxes);
	}

	/// <summary>
	/// Protect the station: after the briefing the clock runs and a squadron comes; holding out for
	/// the time wins, the station's hull under a quarter loses. Supplies drop above the station
	/// every 20 seconds.
	/// </summary>
	static GameObject ProtectStation()
	{
		var (logic, conditions, actions) = Logic("protectStation", eSpaceBattleType.protectStation);
		Squadron fighters = BattleSquadron(logic, "Fighters", 2);
		var success = BattleAction(actions, "Success", eSpaceBattleAction.callFunction, "MissionSuccess");
		var fail = BattleAction(actions, "Fail", eSpaceBattleAction.callFunction, "MissionFail");
		var survive = Condition(conditions, "Survive", eSpaceBattleCondition.timePlaying, eConditionSign.GreaterThan, "1.5", true, success.gameObject);
		var hull = Condition(conditions, "StationHull", eSpaceBattleCondition.protectedHP, eConditionSign.LessThan, "25", true, fail.gameObject);
		var enemies = Condition(conditions, "Enemies", eSpaceBattleCondition.enemyCount, eConditionSign.Equals, "0", true);
		var supply = Condition(conditions, "Supply", eSpaceBattleCondition.waitSeconds, eConditionSign.GreaterThan, "20", false);
		supply.repeatable = true;
		var drop = BattleAction(actions, "Drop", eSpaceBattleAction.callFunction, "DropSupply", null, supply.gameObject);
		drop.repeatable = true;
		supply.callAfter = new[] { drop.gameObject };
		Opening(conditions, actions, fighters, survive, hull, enemies, supply);
		return logic;
	}

	/// <summary>
	/// Collect the crates: the boxes of the wanted cargo lie in containers that must be shot open;
	/// every box collected wins, the end of the time loses. A squadron comes after the briefing.
	/// </summary>
	static GameObject CollectCrates()
	{
		var (logic, conditions, actions) = Logic("collectCrates", eSpaceBattleType.collectCrates);
		Squadron fighters = BattleSquadron(logic, "Fighters", 2);
		var success = BattleAction(actions, "Success", eSpaceBattleAction.callFunction, "MissionSuccess");
		var fail = BattleAction(actions, "Fail", eSpaceBattleAction.callFunction, "MissionFail");
		var boxes = Condition(conditions, "Boxes", eSpaceBattleCondition.objectiveCount, eConditionSign.Equals, "0", true, success.gameObject);
		var time = Condition(conditions, "TimeLimit", eSpaceBattleCondition.timePlaying, eConditionSign.GreaterThan, "1.5", true, fail.gameObject);
		var enemies = Condition(conditions, "Enemies", eSpaceBattleCondition.enemyCount, eConditionSign.Equals, "0", true);
		Opening(conditions, actions, fighters, boxes, time, enemies);
		return logic;
	}

	static (GameObject, GameObject, GameObject) Logic(string name, eSpaceBattleType type)
	{
		GameObject logic = new GameObject(name);
		logic.AddComponent<SpaceBattleLogic>().type = type;
		GameObject conditions = Make.Obj("Conditions", logic, false);
		Make.Obj("Squadrons", logic);
		GameObject actions = Make.Obj("Actions", logic);
		return (logic, conditions, actions);
	}

	/// <summary>The start common to both battles: the briefing in the console; once it is closed the clock runs, the squadron comes and the objectives are watched.</summary>
	static void Opening(GameObject conditions, GameObject actions, Squadron squadron, params SpaceBattleCondition[] objectives)
	{
		var clock = BattleAction(actions, "StartClock", eSpaceBattleAction.startTimeCounter, "");
		var wave = BattleAction(actions, "Wave", eSpaceBattleAction.spawnSquadron, "Minor", squadron.gameObject);
		var called = new GameObject[objectives.Length + 2];
		called[0] = clock.gameObject;
		called[1] = wave.gameObject;
		for (int i = 0; i < objectives.Length; i++) called[i + 2] = objectives[i].gameObject;
		var read = Condition(conditions, "BriefingRead", eSpaceBattleCondition.consoleVisible, eConditionSign.Equals, "0", false, called);
		var briefing = BattleAction(actions, "Briefing", eSpaceBattleAction.showConsole, "tSB_Init");
		briefing.callAfter = new[] { read.gameObject };
		Condition(conditions, "Begin", eSpaceBattleCondition.scriptStart, eConditionSign.Equals, "", false, briefing.gameObject);
	}

	static SpaceBattleCondition Condition(GameObject parent, string name, eSpaceBattleCondition type, eConditionSign sign, string param, bool display, params GameObject[] callAfter)
	{
		var condition = Make.Add<SpaceBattleCondition>(name, parent);
		condition.type = type;
		condition.sign = sign;
		condition.param = param;
		condition.consoleDisplay = display;
		condition.callAfter = callAfter;
		condition.callNegative = new GameObject[0];
		return condition;
	}

	static SpaceBattleAction BattleAction(GameObject parent, string name, eSpaceBattleAction type, string param, GameObject target = null, params GameObject[] callAfter)
	{
		var action = Make.Add<SpaceBattleAction>(name, parent, false);
		action.type = type;
		action.param = param;
		action.paramGO = target != null ? new[] { target } : new GameObject[0];
		action.callAfter = callAfter;
		return action;
	}

	/// <summary>A squadron of the battle: its slots, which SpaceBattle fills with ships of the class that the spawning action names.</summary>
	static Squadron BattleSquadron(GameObject logic, string name, int ships)
	{
		var squadron = Make.Add<Squadron>(name, logic.transform.GetChild(1).gameObject, false);
		squadron.prefab = new GameObject[ships];
		squadron.waves = 1;
		squadron.spreadX = 30f;
		squadron.voice = eVoiceSquadron.Enemy_approach;
		return squadron;
	}

	/// <summary>The friendly station: its hull, and a renderer whose size places the supplies dropped above it.</summary>
	static GameObject Station()
	{
		GameObject go = Piece("Station");
		go.layer = 10;
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "Station", bounds = new Bounds(Vector3.zero, new Vector3(200f, 80f, 200f)) };
		go.AddComponent<Collider>();
		go.AddComponent<Party>().party = eParty.friend;
		var hull = go.AddComponent<Hull>();
		hull.type = hullType.Station;
		hull.radarType = RadarType.spaceStation;
		hull.addToRadar = true;
		hull.maxHP = 3000;
		hull.expl = Get("Effects/Expl_Fighter");
		return go;
	}

	/// <summary>A crate of cargo: a collectible (its marker first) that the ship's magnetic hook takes in.</summary>
	static GameObject Boxes()
	{
		GameObject go = Piece("Box");
		Make.Add<MeshRenderer>("Marker", go);
		go.AddComponent<Collider>().isTrigger = true;
		go.AddComponent<Collectible>();
		return go;
	}
}
