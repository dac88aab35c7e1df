/*
 * Watches one battle condition while its GameObject is active. Once the test passes, it enables
 * the objects in callAfter, or for some types callNegative on failure, then marks itself done and
 * disables itself. After a one-frame wait it takes the component it needs from paramGO. It then
 * re-evaluates once per second and stores the measured number in conditionValue, which
 * SpaceBattleLogic.GetMessage reads for console text. Comparisons go through
 * SpaceBattleLogic.Operation, with sign choosing equal, not equal, greater or less against
 * parsedParam.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SpaceBattleCondition : MonoBehaviour
{
	public eSpaceBattleCondition type;
	public eConditionSign sign;
	public string param;
	public GameObject paramGO;
	public bool consoleDisplay;
	public bool repeatable;
	public GameObject[] callAfter;
	public GameObject[] callNegative;

	[HideInInspector]
	public float parsedParam;
	[HideInInspector]
	public bool done;
	[HideInInspector]
	public float conditionValue;
	Squadron paramSquadron;
	Hull paramHull;
	SpaceBattleAction paramAction;
	SpaceBattleDistance paramDistance;
	Spawner paramSpawner;
	Cargo[] cargos;
	/// <summary>
	/// Battle time when this condition was last enabled; the zero point for waitSeconds.
	/// </summary>
	float startTime;

	public virtual void Awake()
	{
		// Parsed in Awake, so the value is ready before OnEnable starts the coroutine.
		parsedParam = SpaceBattleLogic.ParseParam(param);
	}

	public virtual void Start()
	{
		// protectedHP ignores the assigned paramGO and watches the battle's objective object
		// instead.
		if (type == eSpaceBattleCondition.protectedHP) paramGO = SpaceBattleLogic.GetProtectedObject();
	}

	public virtual void OnEnable()
	{
		if (done && !repeatable) {
			gameObject.SetActive(false);
		} else {
			startTime = SpaceBattleLogic.GetTimePlaying();
			StartCoroutine(ConditionCoroutine());
		}
	}

	public virtual IEnumerator ConditionCoroutine()
	{
		yield return 0; // need to wait a frame for the object hierarchy to be active to get components correctly
		// Only the types that read a component cache it here; without a paramGO those fields stay
		// null.
		if (paramGO != null) {
			switch (type) {
				case eSpaceBattleCondition.squadronCount:
					paramSquadron = (Squadron) paramGO.GetComponent(typeof(Squadron));
					break;
				case eSpaceBattleCondition.protectedHP:
					paramHull = (Hull) paramGO.GetComponent(typeof(Hull));
					break;
				case eSpaceBattleCondition.actionResult:
					paramAction = paramGO.GetComponent<SpaceBattleAction>();
					break;
				case eSpaceBattleCondition.distance:
					paramDistance = paramGO.GetComponent<SpaceBattleDistance>();
					break;
				case eSpaceBattleCondition.spawnedShipAlive:
					paramSpawner = paramGO.GetComponent<Spawner>();
					break;
			}
		}
		while (true) {
			switch (type) {
				case eSpaceBattleCondition.scriptStart:
					// scriptStart passes unconditionally, so it fires on the first check.
					End(callAfter);
					break;
				case eSpaceBattleCondition.timePlaying:
					if (!SpaceBattleLogic.IsPaused()) {
						conditionValue = SpaceBattleLogic.GetTimePlaying();
						// param is in minutes: with param 2 and sign greater, the condition fires
						// once battle time exceeds 120 seconds. It is not checked while the battle
						// clock is paused.
						if (SpaceBattleLogic.Operation(sign, conditionValue, parsedParam * 60)) End(callAfter);
					}
					break;
				case eSpaceBattleCondition.enemyCount:
					conditionValue = SpaceBattleLogic.CountEnemies();
					// CountEnemies returns -1 while held squadrons have no ships yet, so that
					// state is never compared.
					if (conditionValue > -1) {
						if (SpaceBattleLogic.Operation(sign, conditionValue, parsedParam)) End(callAfter);
					}
					break;
				case eSpaceBattleCondition.squadronCount:
					conditionValue = paramSquadron.CountCurrentShips();
					// A held squadron is not tested, so its empty count before spawning cannot
					// trigger the condition.
					if (!paramSquadron.hold) {
						if (SpaceBattleLogic.Operation(sign, conditionValue, parsedParam)) End(callAfter);
					}
					break;
				case eSpaceBattleCondition.objectiveCount:
					int objectivesLeft = 0;
					GameObject[] objs = SpaceBattleLogic.GetObjectives();
					for (int x = 0; x < objs.Length; x++) if (objs[x] != null) objectivesLeft++;
					conditionValue = objectivesLeft;
					if (SpaceBattleLogic.Operation(sign, conditionValue, parsedParam)) End(callAfter);
					break;
				case eSpaceBattleCondition.consoleVisible:
					// param 1 waits for the console to be shown; any other value waits for it to
					// be hidden.
					if ((parsedParam == 1) == ShipConsole.IsVisible()) End(callAfter);
					break;
				case eSpaceBattleCondition.protectedHP:
					// The hull value is multiplied by 100 before comparing, e.g. a returned 0.25
					// is compared as 25.
					conditionValue = paramHull.GetHPPercent() * 100;
					if (SpaceBattleLogic.Operation(sign, conditionValue, parsedParam)) End(callAfter);
					break;
				case eSpaceBattleCondition.waitSeconds:
					// Elapsed battle seconds since this condition was enabled.
					conditionValue = SpaceBattleLogic.GetTimePlaying() - startTime;
					if (SpaceBattleLogic.Operation(sign, conditionValue, parsedParam)) End(callAfter);
					break;
				case eSpaceBattleCondition.actionResult:
					conditionValue = paramAction.parsedParam;
					if (SpaceBattleLogic.Operation(sign, conditionValue, parsedParam)) {
						End(callAfter);
					} else if (callNegative.Length > 0) End(callNegative);
					break;
				case eSpaceBattleCondition.random01:
					conditionValue = Rnd.R(0, 2);
					if (SpaceBattleLogic.Operation(sign, conditionValue, parsedParam)) {
						End(callAfter);
					} else if (callNegative.Length > 0) End(callNegative);
					break;
				case eSpaceBattleCondition.distance:
					float d = paramDistance.GetDistance();
					if (d != -1 && SpaceBattleLogic.Operation(sign, d, parsedParam)) {
						End(callAfter);
					} else if (d == -1 || callNegative.Length > 0) End(callNegative);
					break;
				case eSpaceBattleCondition.anyCargoInactive:
					bool inactiveFound = false;
					cargos = SpaceBattleLogic.GetCargos();
					for (int i = 0; i < cargos.Length; i++) {
						// A cargo counts only if it exists, is inactive in the hierarchy and still
						// has children.
						if ((cargos[i] != null) && (!cargos[i].gameObject.activeInHierarchy) && (cargos[i].transform.childCount > 0)) {
							Debug.Log("Inactive object: " + cargos[i].name, cargos[i]);
							inactiveFound = true;
							break;
						}
					}
					conditionValue = inactiveFound ? 1 : 0;
					// This type always finishes on its first check, taking one branch or the
					// other.
					if (SpaceBattleLogic.Operation(sign, conditionValue, parsedParam)) End(callAfter); else End(callNegative);
					break;
				case eSpaceBattleCondition.addMsg:
					// addMsg never ends; it only keeps its text in the console through GetMessage.
					break;
				case eSpaceBattleCondition.spawnedShipAlive:
					conditionValue = (paramSpawner.ship != null) ? 1 : 0;
					if (SpaceBattleLogic.Operation(sign, conditionValue, parsedParam)) End(callAfter);
					break;
			}
			// Deactivating this object in End stops this loop, since Unity halts coroutines on a
			// disabled GameObject.
			yield return new WaitForSeconds(1);
		}
	}

	void End(GameObject[] entities)
	{
		for (int i = 0; i < entities.Length; i++) entities[i].SetActive(true);
		done = true;
		gameObject.SetActive(false);
	}

	public virtual void Main()
	{
	}
}
