/*
 * Runs one scripted battle step each time its GameObject is enabled. After a one-frame wait it
 * performs the effect chosen by type, using param, parsedParam and paramGO as inputs, mostly
 * through the static SpaceBattleLogic helpers. It then enables the objects in callAfter, marks
 * itself done and disables itself. Chains of actions and conditions drive a battle by switching
 * each other on in this way.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SpaceBattleAction : MonoBehaviour
{
	public eSpaceBattleAction type;
	public string param;
	public GameObject[] paramGO;
	public bool repeatable;
	public GameObject[] callAfter;

	[HideInInspector]
	public bool done;
	[HideInInspector]
	public float parsedParam;

	public virtual void Start()
	{
		parsedParam = SpaceBattleLogic.ParseParam(param);
	}

	public virtual void OnEnable()
	{
		// A finished one-shot action that is enabled again only switches itself back off.
		if (done && !repeatable) {
			gameObject.SetActive(false);
		} else {
			StartCoroutine(CallAction());
		}
	}

	public virtual IEnumerator CallAction()
	{
		// On a first enable this wait also lets Start fill parsedParam before the switch below
		// reads it.
		yield return 0; // allow previous changes to take effect
		Debug.Log("Executing action: " + transform.name, gameObject);
		if ((!repeatable) && (done)) {
			Debug.Log(" -- Skipped due to already done and not repeatable");
			yield break;
		}
		done = true;
		switch (type) {
			case eSpaceBattleAction.callFunction:
				SpaceBattleLogic.ExecFunction(param);
				break;
			case eSpaceBattleAction.spawnSquadron:
				Squadron squadron = paramGO[0].GetComponent<Squadron>();
				// Spawning only goes ahead when the prefab array is non-empty; a squadronSize
				// action can set its length beforehand.
				if (squadron.prefab.Length > 0) {
					SpaceBattleLogic.RegisterSquadron(squadron, param);
					squadron.gameObject.SetActive(true);
					squadron.hold = false;
				}
				break;
			case eSpaceBattleAction.createObject: break;
			case eSpaceBattleAction.startTimeCounter:
				SpaceBattleLogic.DisablePause();
				break;
			case eSpaceBattleAction.stopTimeCounter:
				SpaceBattleLogic.EnablePause();
				break;
			case eSpaceBattleAction.showConsole:
				ShipConsole.Show(param);
				break;
			case eSpaceBattleAction.squadronSize:
				Squadron resized = paramGO[0].GetComponent<Squadron>();
				int size = (int) parsedParam;
				if (size > 0) resized.prefab = new GameObject[size];
				break;
			case eSpaceBattleAction.assignRndCargoHolder:
				CargoHolder[] cargos = FindObjectsOfType(typeof(CargoHolder)) as CargoHolder[];
				int i = Rnd.R(0, cargos.Length);
				SpaceBattleAction act = paramGO[0].GetComponent<SpaceBattleAction>();
				// Writes the random holder into another action's paramGO at the index given by
				// param. For example, param "1" fills slot 1, which a cargoJob action passes as
				// its second CargoHolder.
				act.paramGO[(int) parsedParam] = cargos[i].gameObject;
				break;
			case eSpaceBattleAction.cargoJob:
				// cargoJob reads paramGO[0] and paramGO[1] as the two CargoHolder arguments, and
				// paramGO[2] as a Spawner whose ship receives the job.
				Spawner spawner = paramGO[2].GetComponent<Spawner>();
				ShipAI ai = (ShipAI) spawner.ship.GetComponent(typeof(ShipAI));
				ai.CargoJob(paramGO[0].GetComponent<CargoHolder>(), paramGO[1].GetComponent<CargoHolder>());
				break;
			case eSpaceBattleAction.setObjectActive:
				// param 1 activates the object; any other value deactivates it.
				paramGO[0].SetActive(parsedParam == 1);
				break;
			case eSpaceBattleAction.jumpOut:
				paramGO[0].SendMessage("JumpOut", 0f);
				break;
			case eSpaceBattleAction.setAtEnemyPosition:
				SpaceBattleLogic.SetAtEnemyPosition(paramGO[0]);
				break;
			case eSpaceBattleAction.voicePlay:
				Voice.Play(param);
				break;
			}
		End();
	}

	void End()
	{
		// Enabling the callAfter objects runs their OnEnable, which is how the script chain
		// advances. Disabling this object last also stops this coroutine.
		for (int i = 0; i < callAfter.Length; i++) callAfter[i].SetActive(true);
		done = true;
		gameObject.SetActive(false);
	}

	public virtual void Main()
	{
	}
}
