/*
 * Runs one mission as a chain of coroutines: Awake keeps only a cloned instance, and Start
 * launches Flow, which places the player, clears a first enemy squadron, then sends two destroyers
 * along paths and waits for them and a second squadron to be gone before TheEnd saves and leaves.
 * RocketSupply and CheckEnemies run beside Flow. All three share the waitMessage flag, so a timed
 * message is not overwritten by the status texts they refresh. OnPathEnd fails the mission and
 * loads the death scene.
 */
using System.Collections;

using System;

using UnityEngine;

using UnityEngine.SceneManagement;

[Serializable]
public class Mission_7 : MonoBehaviour
{
	public int[] location;
	
	public Transform start;

	public GameObject loc1;

	public Squadron[] friendSquadron;

	public Spawner corvette;

	public Squadron[] enemySquadron;

	public Transform rocketSpawnPoint;

	public GameObject rocketPrefab;

	public GameObject shieldCharger;

	public Spawner[] spawnerDestroyer;

	public ShipPath[] destroyerPath;

	/// <summary>
	/// Kept as object and tested with Boo's ToBool, so RocketSupply only spawns a replacement when
	/// this reference no longer tests true.
	/// </summary>
	private object rocket;

	/// <summary>
	/// While true, the loops in Flow and CheckEnemies skip Message.Show, so a timed message stays
	/// up for its whole wait.
	/// </summary>
	private bool waitMessage;

	private bool endMessage;

	private ShipAI destroyerAI_1;

	private ShipAI destroyerAI_2;

	public virtual void Awake()
	{
		// Only an instance named as a clone runs the mission; any other copy destroys itself here.
		if (gameObject.name.Contains("(Clone)"))
		{
			LocationsManager.startLocation = location[0];
			loc1.SetActive(true);
			shieldCharger.SetActive(false);
			waitMessage = false;
		}
		else
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void Start()
	{
		StartCoroutine(Flow());
	}

	public virtual IEnumerator RocketSupply()
	{
		while (true)
		{
			// After a rocket is gone, a new one appears 30 s later, with its message guarded for 5
			// s; otherwise the reference is polled every 5 s.
			if (!Boo.Lang.Runtime.RuntimeServices.ToBool(rocket))
			{
				yield return new WaitForSeconds(30f);
				rocket = UnityEngine.Object.Instantiate(rocketPrefab, rocketSpawnPoint.position, Quaternion.identity);
				waitMessage = true;
				Message.Show("tM7_3");
				yield return new WaitForSeconds(5f);
				waitMessage = false;
				continue;
			}
			yield return new WaitForSeconds(5f);
		}
	}

	public virtual IEnumerator CheckEnemies()
	{
		int enemiesLeft = 0;
		string text = null;
		int distance1 = 0;
		int distance2 = 0;
		while (true)
		{
			enemiesLeft = enemySquadron[1].CountCurrentShips();
			if (!waitMessage)
			{
				text = string.Empty;
				// Shows the smaller remaining path distance of the two destroyers, treating 0 as
				// no reading: distances 0 and 420 show "420m", 300 and 420 show "300m".
				if (spawnerDestroyer[0].ship || spawnerDestroyer[1].ship)
				{
					text += Trl.Get("tM7_5");
					distance1 = 0;
					distance2 = 0;
					if (destroyerAI_1)
					{
						distance1 = ((int)Mathf.Floor(destroyerAI_1.GetPathRemainingDistance()));
					}
					if (destroyerAI_2)
					{
						distance2 = ((int)Mathf.Floor(destroyerAI_2.GetPathRemainingDistance()));
					}
					if (distance2 == 0)
					{
						text += "\n" + distance1 + "m";
					}
					else if (distance1 == 0)
					{
						text += "\n" + distance2 + "m";
					}
					else if (distance1 < distance2)
					{
						text += "\n" + distance1 + "m";
					}
					else
					{
						text += "\n" + distance2 + "m";
					}
				}
				if (enemiesLeft > 0)
				{
					text += "\n" + Trl.Get("tDestroyEnemies") + " " + enemiesLeft;
				}
				if (text.Length > 0)
				{
					Message.Show(text);
				}
			}
			// The status is still shown once on the pass that finds everything destroyed, and is
			// hidden after the loop only if no timed message holds the screen.
			if (enemiesLeft <= 0 && !spawnerDestroyer[0].ship && !spawnerDestroyer[1].ship)
			{
				break;
			}
			yield return new WaitForSeconds(1f);
		}
		if (!waitMessage)
		{
			Message.Hide();
		}
	}

	public virtual IEnumerator OnPathEnd(object caller)
	{
		// The flag lets only the first call run the fail sequence, so a second call cannot start
		// it again.
		if (!endMessage)
		{
			endMessage = true;
			ShipConsole.Show("tM7_CFail");
			while (ShipConsole.IsVisible())
			{
				yield return new WaitForSeconds(0.3f);
			}
			FadeInOut.Out(1);
			yield return new WaitForSeconds(1f);
			SceneManager.LoadScene(Player.levelToLoadOnDeath);
		}
	}

	public virtual IEnumerator Flow()
	{
		// Waits one frame before corvette.ship is read and its engine held.
		yield return null;
		((ShipAI)corvette.ship.GetComponent(typeof(ShipAI))).engine.hold = true;
		MusicManager.SetType(MusicType.exploration);
		Player.SetMaxRockets();
		Navigation.Disable();
		Navigation.AddLocations(location);
		ShipConsole.Show("tM7_C1");
		Player.SetPos(start.position);
		Player.SetRotation(start.rotation);
		rocket = UnityEngine.Object.Instantiate(rocketPrefab, rocketSpawnPoint.position, Quaternion.identity);
		while (ShipConsole.IsVisible())
		{
			yield return new WaitForSeconds(0.3f);
		}
		Player.SetSpeed(0.3f);
		StartCoroutine(RocketSupply());
		MusicManager.SetType(MusicType.battle);
		Player.SetSpeed(1f);
		friendSquadron[0].hold = false;
		enemySquadron[0].hold = false;
		// The start value is overwritten by the first count after one second.
		int count = 1;
		while (true)
		{
			yield return new WaitForSeconds(1f);
			count = enemySquadron[0].CountCurrentShips();
			if (!waitMessage)
			{
				Message.Show("tDestroyEnemies", count);
			}
			if (count <= 0)
			{
				break;
			}
		}
		// Once the first squadron is empty, it is held, the shield charger appears and the
		// corvette's engine is released.
		enemySquadron[0].hold = true;
		Message.Hide();
		shieldCharger.SetActive(true);
		((ShipAI)corvette.ship.GetComponent(typeof(ShipAI))).engine.hold = false;
		yield return new WaitForSeconds(2f);
		Voice.Play("u Enemy Aproach u Destroyer ahead");
		spawnerDestroyer[0].gameObject.SetActive(true);
		// One frame passes after activating the spawner before its ship is read.
		yield return null;
		destroyerAI_1 = (ShipAI)spawnerDestroyer[0].ship.GetComponent(typeof(ShipAI));
		destroyerAI_1.pathParent = destroyerPath[0];
		destroyerAI_1.listener = gameObject;
		destroyerAI_1.followPath = true;
		destroyerAI_1.hull.myName = Trl.Get("tAchilles");
		StartCoroutine(destroyerAI_1.StartPath());
		ShipConsole.Show("tM7_C2");
		while (ShipConsole.IsVisible())
		{
			yield return new WaitForSeconds(0.3f);
		}
		StartCoroutine(CheckEnemies());
		enemySquadron[1].hold = false;
		destroyerAI_1.engine.hold = false;
		waitMessage = true;
		Message.Show("tM7_4");
		yield return new WaitForSeconds(3f);
		waitMessage = false;
		Message.Hide();
		// The second destroyer follows 25 s after the first message is hidden, about 28 s after
		// the first destroyer starts.
		yield return new WaitForSeconds(25f);
		waitMessage = true;
		Message.Show("tM7_4");
		Voice.Play("u Enemy Aproach u Destroyer ahead");
		spawnerDestroyer[1].gameObject.SetActive(true);
		yield return null;
		destroyerAI_2 = (ShipAI)spawnerDestroyer[1].ship.GetComponent(typeof(ShipAI));
		destroyerAI_2.pathParent = destroyerPath[1];
		destroyerAI_2.listener = gameObject;
		destroyerAI_2.followPath = true;
		StartCoroutine(destroyerAI_2.StartPath());
		destroyerAI_2.hull.myName = Trl.Get("tBriseis");
		destroyerAI_2.engine.hold = false;
		yield return new WaitForSeconds(5f);
		waitMessage = false;
		Message.Hide();
		// Waits for both destroyers, then for the second squadron, hiding messages between stages
		// so no leftover status stays on screen.
		while (spawnerDestroyer[0].ship || spawnerDestroyer[1].ship)
		{
			yield return new WaitForSeconds(2f);
		}
		Message.Hide();
		while (enemySquadron[1].CountCurrentShips() > 0)
		{
			yield return new WaitForSeconds(1f);
		}
		Message.Hide();
		ShipConsole.Show("tM7_C3");
		while (ShipConsole.IsVisible())
		{
			yield return new WaitForSeconds(0.3f);
		}
		StartCoroutine(TheEnd());
	}

	public virtual IEnumerator TheEnd()
	{
		// The next mission is unlocked and the profile saved before the fade, so progress is
		// stored before the scene changes.
		MissionSelect.ActivateNextMission();
		Profile.Save();
		FadeInOut.Out(1);
		yield return new WaitForSeconds(1f);
		SceneManager.LoadScene(LoadingLevel.levelBackFromMission);
	}

	public virtual void Main()
	{
	}
}
