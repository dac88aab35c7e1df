/*
 * Runs a scripted mission as a chain of coroutines. A cloned instance sets up the first area, then
 * Flow steps through console briefings, a portal jump, a satellite hunt, a squadron fight and a
 * second jump, and finally saves progress and leaves the scene. Flow waits by polling static
 * systems such as Player, ShipConsole and Navigation in timed loops. ShieldDrop runs beside it,
 * spawning pickups at the corvette and clearing showMessage so Flow's progress text does not
 * overwrite its own message.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]

public class Mission_14 : MonoBehaviour
{
	/// <summary>
	/// Awake reads index 0 as the start location, and Flow uses index 1 as the portal target and
	/// index 2 as the final jump target, so at least three entries are needed.
	/// </summary>
	public int[] location;

	public Transform start;
	public GameObject loc1;
	public GameObject loc2;
	public GameObject loc3;

	[Header("Enemy")]
	public Squadron[] enemySquadron;
	public GameObject[] satelites;

	[Header("Base")]
	public GameObject gateObject;
	public GameObject asteroidBlocking;
	public GameObject[] beams;
	public Portal portal301;
	public Spawner[] guards;
	public ShipPath guardPath;

	[Header("Friend")]
	public Spawner corvette;
	public GameObject shieldPrefab;
	public GameObject rocketPrefab;
	public Transform corvettePosition;


	GameObject dropShield;
	GameObject dropRocket;
	/// <summary>
	/// While this is false, Flow skips its satellite and squadron progress messages.
	/// </summary>
	bool showMessage = true;

	public virtual void Awake()
	{
		// Only a clone sets up the mission; any other copy destroys itself.
		if (gameObject.name.Contains("(Clone)"))
		{
			LocationsManager.startLocation = location[0];
			loc1.SetActive(true);
			loc2.SetActive(false);
			loc3.SetActive(false);
			asteroidBlocking.SetActive(false);
		}
		else
			Destroy(gameObject);
	}

	public virtual void Start()
	{
		StartCoroutine(Flow());
	}

	public virtual void OnDestroyObjective(GameObject go)
	{
		if (go == gateObject)
		{
			// Sets hold on the first squadron, the same flag that Flow clears four seconds after
			// the satellite briefing.
			enemySquadron[0].hold = true;
			asteroidBlocking.SetActive(true);
			Radar.Remove(gateObject);
			Destroy(gateObject);
		}
	}

	public virtual IEnumerator ShieldDrop()
	{
		yield return new WaitForSeconds(20);
		showMessage = false;
		Message.Show("tM14_4");
		dropShield = Instantiate(shieldPrefab, corvette.ship.transform.position, Quaternion.identity);
		yield return new WaitForSeconds(5);
		showMessage = true;
		// Loops until the corvette ship is gone. A pickup is respawned only when the previous one
		// no longer exists, so a pass that respawns both takes 26 seconds and a pass that respawns
		// neither takes 6.
		while (corvette.ship)
		{
			if (dropShield == null)
			{
				dropShield = Instantiate(shieldPrefab, corvette.ship.transform.position, Quaternion.identity);
				yield return new WaitForSeconds(10);
			}
			yield return new WaitForSeconds(3);
			if (dropRocket == null)
			{
				dropRocket = Instantiate(rocketPrefab, corvette.ship.transform.position, Quaternion.identity);
				yield return new WaitForSeconds(10);
			}
			yield return new WaitForSeconds(3);
		}
	}

	public virtual IEnumerator Flow()
	{
		// The corvette's engine stays held until the second console briefing closes.
		ShipAI ai = (ShipAI)corvette.ship.GetComponent(typeof(ShipAI));
		ai.engine.hold = true;

		//start base
		for (int i = 0; i < beams.Length; i++)
		{
			beams[i].SetActive(true);
			beams[i].SendMessage("OnSpawned");
		}
		portal301.location = location[1];
		portal301.EnablePortal();

		//guards
		for (int i = 0; i < guards.Length; i++)
		{
			ShipAI guardAI = (ShipAI)guards[i].ship.GetComponent(typeof(ShipAI));
			guardAI.pathParent = guardPath;
			guardAI.followPath = true;
			guardAI.loopPath = true;
			StartCoroutine(guardAI.StartPath());
		}


		MusicManager.SetType(MusicType.exploration);
		Player.SetMaxRockets();
		Navigation.Disable();
		Navigation.AddLocations(location);
		Player.SetPos(start.position);
		Player.SetRotation(start.rotation);

		ShipConsole.Show("tM14_C1");
		while (ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);

		Message.Show("tPortalJump");
		Voice.Play("u Execute hiperjump");

		yield return new WaitForSeconds(0.4f);
		Player.SetSpeed(1);
		// Polls until the player's portal jump puts them at location 1.
		while (Player.GetLocation() != location[1])
			yield return new WaitForSeconds(0.1f);

		Destroy(loc1);
		loc2.SetActive(true);
		Message.Hide();

		corvette.ship.transform.position = corvettePosition.position;
		corvette.ship.transform.rotation = corvettePosition.rotation;
		ai.engine.hold = true;
		ai.hull.immune = true;
		yield return new WaitForSeconds(1);

		ShipConsole.Show("tM14_C2");
		while (ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);
		ai.engine.hold = false;

		MusicManager.SetType(MusicType.battle);

		StartCoroutine(ShieldDrop());

		Voice.Play("u Destroy satellites");
		int count = satelites.Length;
		Message.Show("tM14_1", count);
		yield return new WaitForSeconds(4);
		enemySquadron[0].hold = false;
		Radar.Add(gateObject, 1, eParty.none);
		((ScreenQuad)gateObject.GetComponent(typeof(ScreenQuad))).enabled = true;

		// The shown count is from the previous pass because the recount follows the message. With
		// 3 satellites and one destroyed, the next pass shows 2.
		while (count > 0)
		{
			string text = Trl.Get("tM14_1") + " " + count;
			if (gateObject != null)
				text += "\n" + Trl.Get("tM14_3");
			if (showMessage)
				Message.Show(text);

			count = 0;
			for (int i = 0; i < satelites.Length; i++)
				if (satelites[i])
					count++;

			yield return new WaitForSeconds(0.5f);
		}
		Message.Hide();
		yield return new WaitForSeconds(2);
		// The next phase waits until the first squadron has no ships left.
		while (enemySquadron[0].CountCurrentShips() > 0)
		{
			if (showMessage)
				Message.Show("tM14_2", enemySquadron[0].CountCurrentShips());
			yield return new WaitForSeconds(0.5f);
		}
		Message.Hide();

		MusicManager.SetType(MusicType.exploration);
		corvette.ship.SendMessage("JumpOut", 1f);
		Message.Show("tExecuteJump");
		Voice.Play("u Execute hiperjump");
		Navigation.EnableOne(location[2]);

		while (Player.GetLocation() != location[2])
			yield return new WaitForSeconds(0.1f);
		Destroy(loc2);
		Message.Hide();

		yield return new WaitForSeconds(1);

		ShipConsole.Show("tM14_C3");
		while (ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);

		StartCoroutine(TheEnd());
	}

	public virtual IEnumerator TheEnd()
	{
		// Unlocks the next mission and saves before the one-second fade, then loads the return
		// scene.
		MissionSelect.ActivateNextMission();
		Profile.Save();
		FadeInOut.Out(1);
		yield return new WaitForSeconds(1);
		SceneManager.LoadScene(LoadingLevel.levelBackFromMission);
	}

	public virtual void Main()
	{
	}
}
