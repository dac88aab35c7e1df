/*
 * Serves as the static hub of a scripted space battle. The single live instance, kept in a static
 * field, holds the battle clock and pause state, the conditions and enemy squadrons, and the
 * scene's SpaceBattle, and most static methods used by actions and conditions go through it. Awake
 * collects conditions from the first child and squadrons from the second. It disables every
 * condition except scriptStart ones, then enables the condition container so those start the
 * chain. GetMessage turns the visible conditions' current values into console text.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SpaceBattleLogic : MonoBehaviour
{
	delegate bool ConditionCallDelegate(float a, float b);

	public eSpaceBattleType type;
	[HideInInspector]
	public string battleParam;
	float startTime;
	/// <summary>
	/// Time.time plus 0.1 when the pause began; 0 means the clock is running.
	/// </summary>
	float pausedTime;
	List<ConditionCallDelegate> _operationArray = new List<ConditionCallDelegate>();
	/// <summary>
	/// Holds enemy squadrons only; player-layer squadrons are left out so CountEnemies ignores
	/// them.
	/// </summary>
	UnityScript.Lang.Array squadronArray = new UnityScript.Lang.Array();
	SpaceBattleCondition[] conditionsArray;
	SpaceBattle spaceBattle;
	int playerLayer;
	GameObject[] objectives;
	Cargo[] cargos;
	[System.NonSerialized]
	static SpaceBattleLogic instance;

	public virtual void Awake()
	{
		// Only an instantiated copy, whose name contains "(Clone)", stays alive; any other
		// instance destroys itself.
		if (!name.Contains("(Clone)")) {
			Destroy(gameObject);
			return;
		}
	
		instance = this;
		spaceBattle = (SpaceBattle) FindObjectOfType(typeof(SpaceBattle));
		playerLayer = LayerMask.NameToLayer("PlayerShip");
		squadronArray = new UnityScript.Lang.Array();
		// Initialize operation callbacks
		_operationArray = new List<ConditionCallDelegate>();
		// Order matters: Operation indexes this list by the integer value of the sign, so 0 is
		// equal, 1 not equal, 2 greater and 3 less.
		_operationArray.Add(SignEqual);
		_operationArray.Add(SignNotEqual);
		_operationArray.Add(SignGreater);
		_operationArray.Add(SignLess);
		// Conditions are stored in array instead of transform tree
		Transform conds = transform.GetChild(0);
		// The container must start inactive so no condition's OnEnable runs before the filtering
		// below; if it is active, it is switched off and an error is logged.
		if (conds.gameObject.activeInHierarchy) {
			conds.gameObject.SetActive(false);
			Debug.LogError("Space battle LOGICS need to be disabled at start!", conds.gameObject);
		}
		SpaceBattleCondition[] temp = new SpaceBattleCondition[conds.childCount];
		int count = 0;
		for (int i = 0; i < conds.childCount; i++) {
			bool deactivate = true;
			SpaceBattleCondition cond = (SpaceBattleCondition) conds.GetChild(i).gameObject.GetComponent(typeof(SpaceBattleCondition));
			if (cond != null) {
				temp[count] = cond;
				count++;
				// Only scriptStart conditions stay active; the rest wait to be enabled through the
				// callAfter of other actions and conditions.
				if (cond.type == eSpaceBattleCondition.scriptStart) deactivate = false;
			}
			// non script conditions has to be deactivated
			if (deactivate) conds.GetChild(i).gameObject.SetActive(false);
		}
		conditionsArray = new SpaceBattleCondition[count];
		for (int i = 0; i < count; i++) conditionsArray[i] = temp[i];
		// Activating the container now runs OnEnable only for the scriptStart conditions, which
		// start the script.
		conds.gameObject.SetActive(true);
		// Squadrons are stored in squadronArray for faster access
		Transform sqs = transform.GetChild(1);
		for (int i = 0; i < sqs.childCount; i++) {
			Squadron q = (Squadron) sqs.GetChild(i).gameObject.GetComponent(typeof(Squadron));
			if (q != null && q.gameObject.layer != playerLayer) {
				squadronArray.Push(q);
			}
		}
		// Found once here; GetCargos returns this same list for the rest of the battle.
		cargos = FindObjectsOfType(typeof(Cargo)) as Cargo[];
	}

	public virtual void Start()
	{
		startTime = Time.time;
		// The battle therefore starts paused, and timePlaying checks wait until DisablePause is
		// called, for example by a startTimeCounter action.
		pausedTime = startTime + 0.1f; // ensures pause does not starts 0, we consider 0 as unpaused
	}

	public static bool Operation(eConditionSign sign, float a, float b)
	{
		return instance._operationArray[(int) sign](a, b);
	}

	bool SignEqual(float a, float b) { return a == b; }
	bool SignNotEqual(float a, float b) { return a != b; }
	bool SignGreater(float a, float b) { return a > b; }
	bool SignLess(float a, float b) { return a < b; }

	public static float ParseParam(string param)
	{
		float ret = -1;
		// float or float range
		if (!float.TryParse(param, out ret)) {
			string[] range = param.Split("-"[0]);
			// A plain number is returned as is. Text "a-b" with two integer parts gives Rnd.R(a, b
			// + 1), so "2-5" calls Rnd.R(2, 6). Any other text returns 0, because a failed
			// TryParse sets its out value to 0.
			if (range.Length == 2) ret = Rnd.R(int.Parse(range[0]), int.Parse(range[1]) + 1);
		}
		return ret;
	}

	public static float GetTimePlaying()
	{
		// Keeps increasing while paused; the paused span is only subtracted when DisablePause
		// runs.
		return (Time.time - instance.startTime);
	}

	public static bool IsPaused()
	{
		return instance.pausedTime > 0;
	}

	public static void EnablePause()
	{
		// The 0.1 offset keeps the stored value above 0, the running marker.
		instance.pausedTime = Time.time + 0.1f;
	}

	public static void DisablePause()
	{
		if (instance.pausedTime != 0) {
			// Moves the clock's start forward by the paused span. With startTime 10 and pausedTime
			// 10.1, unpausing at 15 sets startTime to 14.9, so playing time reads 0.1 s.
			instance.startTime += (Time.time - instance.pausedTime);
			instance.pausedTime = 0;
		}
	}

	public static Cargo[] GetCargos()
	{
		return instance.cargos;
	}

	public static void RegisterSquadron(Squadron sq, string param)
	{
		// Only logs; the squadron is still passed on with the empty type.
		if (param.Length < 1)
			Debug.LogError("Calling RegisterSquadron with no ship type!", sq.gameObject);
		instance.spaceBattle.InitializeSquadron(sq, param);
	}

	public static int CountEnemies()
	{
		int result = 0;
		bool held = false;
		for (int i = 0; i < instance.squadronArray.length; i++) {
			Squadron sq = (Squadron) instance.squadronArray[i];
			if (sq.hold) held = true;
			result += sq.CountCurrentShips();
		}
		// enemies are still coming through a gate...
		if (result == 0) {
			// -1 signals that squadrons are still held back; enemyCount conditions skip this
			// value.
			if (held) result = -1;
		}
		return result;
	}

	public static GameObject GetProtectedObject()
	{
		return instance.spaceBattle.GetObjectiveObject();
	}

	public static void ExecFunction(string name)
	{
		instance.spaceBattle.SendMessage(name);
	}

	public static GameObject[] GetObjectives()
	{
		return instance.spaceBattle.GetObjectives();
	}

	public static GameObject[] GetObjectivesFixed()
	{
		GameObject[] objs = instance.spaceBattle.GetObjectives();
		// filter null results
		GameObject[] packed = new GameObject[objs.Length];
		int c = 0;
		for (int i = 0; i < objs.Length; i++) if (objs[i] != null) packed[c++] = objs[i];
		GameObject[] result = new GameObject[c];
		for (int i = 0; i < c; i++) result[i] = packed[i];
		return result;
	}

	public static void SetAtEnemyPosition(GameObject go)
	{
		instance.spaceBattle.SetAtEnemyPosition(go);
	}

	public virtual string GetMessage()
	{
		string msg = string.Empty;
		switch (type) {
			case eSpaceBattleType.collectCrates:
				msg += Trl.Get("tSB_Collect") + " " + battleParam + "\n";
				break;
		}
		for (int i = 0; i < conditionsArray.Length; i++) {
			if (!conditionsArray[i].gameObject.activeInHierarchy || !conditionsArray[i].consoleDisplay) continue;
			switch (conditionsArray[i].type) {
				case eSpaceBattleCondition.timePlaying:
					// Remaining time is shown only while the clock runs: param minutes × 60 −
					// elapsed, so param 2 with 75.3 s elapsed shows "0m 44s".
					if (pausedTime == 0) {
						int t = (int)(conditionsArray[i].parsedParam * 60 - conditionsArray[i].conditionValue);
						string time = (t / 60) + "m " + (t % 60) + "s";
						msg += Trl.Get("tSB_SurviveTime") + " " + time + "\n";
					}
					break;
				case eSpaceBattleCondition.enemyCount:
					// Counts and HP values of zero are left out of the message.
					if (conditionsArray[i].conditionValue > 0) msg += Trl.Get("tSB_Enemies") + " " + (int) conditionsArray[i].conditionValue + "\n";
					break;
				case eSpaceBattleCondition.objectiveCount:
					if (conditionsArray[i].conditionValue > 0) msg += Trl.Get("tSB_Objectives") + " " + (int) conditionsArray[i].conditionValue + "\n";
					break;
				case eSpaceBattleCondition.protectedHP:
					if (conditionsArray[i].conditionValue > 0) msg += Trl.Get("tSB_ObjectHP") + " " + conditionsArray[i].conditionValue.ToString("F1") + "%\n";
					break;
				case eSpaceBattleCondition.addMsg:
					// addMsg shows its param as a translation key.
					msg += Trl.Get(conditionsArray[i].param) + "\n";
					break;
			}
		}
		return msg;
	}

	public virtual void Main()
	{
	}
}
