/*
 * Runs a three-stage mission as coroutines that wait on console dialogs, arrivals, timers and kill
 * counts by polling. Stage one recruits two crew members and releases the ally base toward
 * location[1]. Stage two is a fight against a spy squadron while a transporter waits, after which
 * the portal opens. Stage three destroys the dreadnought's ScreenQuad targets and then the
 * destruction objects, while RocketDrop spawns rockets and BaseDistCheck stops the ally base.
 * waitMessage lets RocketDrop's notice keep the message line while Flow's status loops skip their
 * updates.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class Mission_9 : MonoBehaviour
{
	/// <summary>
	/// Indices 0, 1 and 2 are all read, so the array needs at least three entries.
	/// </summary>
	public int[] location;

	public Transform start;

	public GameObject loc1;

	public GameObject loc2;

	public GameObject loc3;

	[Header("Objectives")]
	public GameObject[] destructionObjects;

	public GameObject[] beams;

	public GameObject enemyStation;

	public Portal portal301;

	public GameObject allyBase;

	[Header("Tools")]
	public ShieldSphere shield;

	public GameObject rocketPrefab;

	public AudioSource baseSFXstart;

	public Transform baseJumpPosition;

	[Header("Squadron")]
	public Squadron allies;

	public Squadron enemySquadron;

	public Squadron spySquadron;

	[Header("Spawners")]
	public Spawner sDreadnought;

	public Spawner sTransporter;

	public Spawner sFrigate;

	[Header("Crew")]
	public ShipAI crewMember1;

	public ShipAI crewMember2;

	/// <summary>
	/// In the last stage, this becomes a phase: 0 means the targets are open, 1 means they are
	/// shielded while the frigate lives, and 2 means they are open again.
	/// </summary>
	private int missionStep;

	private int currentStep;

	/// <summary>
	/// True for the 4 seconds that the rocket notice is shown. While it is set, Flow's objective
	/// loops do not call Message.Show.
	/// </summary>
	private bool waitMessage;

	/// <summary>
	/// The last rocket spawned. A new one comes only after this one is destroyed, because Unity's
	/// null check then treats it as false.
	/// </summary>
	private GameObject drop;

	private ShipEngine transporterEngine;

	private Component[] dreadnoughtObjectives;

	public Mission_9()
	{
	}

	public virtual void Awake()
	{
		// Only an instantiated copy runs the mission and shows loc1 alone. The copy placed in the
		// scene destroys itself.
		if (gameObject.name.Contains("(Clone)"))
		{
			LocationsManager.startLocation = location[0];
			loc1.SetActive(true);
			loc2.SetActive(false);
			loc3.SetActive(false);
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

	public virtual void ShieldEnable()
	{
		StartCoroutine(shield.EnableShield());
	}

	public virtual IEnumerator RocketDrop()
	{
		// After 10 seconds, checks every 20 seconds. When a rocket is spawned, the 4-second notice
		// makes that cycle 24 seconds. The loop only stops when the coroutine is stopped.
		yield return new WaitForSeconds(10f);
		while (true)
		{
			if (!drop)
			{
				waitMessage = true;
				Message.Show("tM9_2");
				// Spawns the rocket 100 units along the ally base's negative up axis.
				drop = UnityEngine.Object.Instantiate(rocketPrefab, allyBase.transform.position - allyBase.transform.up * 100f, Quaternion.identity);
				yield return new WaitForSeconds(4f);
				waitMessage = false;
				Message.Hide();
			}
			yield return new WaitForSeconds(20f);
		}
	}

	public virtual IEnumerator Flow()
	{
		// Waits one frame before touching the player and navigation.
		yield return null;
		MusicManager.SetType(MusicType.exploration);
		Player.SetMaxRockets();
		Navigation.Disable();
		Navigation.AddLocations(location);
		Player.SetPos(start.position);
		Player.SetRotation(start.rotation);
		((CrewMemberBehaviour)crewMember1.gameObject.GetComponent(typeof(CrewMemberBehaviour))).Recrute();
		((CrewMemberBehaviour)crewMember2.gameObject.GetComponent(typeof(CrewMemberBehaviour))).Recrute();
		CrewButton.Show();
		// Both crew members are held until the first console is closed.
		crewMember1.engine.hold = true;
		crewMember2.engine.hold = true;
		ShipConsole.Show("tM9_C1");
		// Every console wait in Flow works the same way: it polls every 0.3 seconds until
		// ShipConsole is hidden.
		while (true)
		{
			if (!ShipConsole.IsVisible())
			{
				break;
			}
			yield return new WaitForSeconds(0.3f);
		}
		Player.SetSpeed(0.3f);
		crewMember1.engine.hold = false;
		crewMember2.engine.hold = false;
		Message.Show("tExecuteJump");
		Voice.Play("u Execute hiperjump");
		// Only location[1] can be chosen in navigation. The loop below ends when the player
		// arrives there.
		Navigation.EnableOne(location[1]);
		Player.SetSpeed(1f);
		yield return new WaitForSeconds(1.5f);
		ShipEngine shipEngine = (ShipEngine)allyBase.GetComponent(typeof(ShipEngine));
		shipEngine.hold = false;
		baseSFXstart.Play();
		while (true)
		{
			if (Player.GetLocation() == location[1])
			{
				break;
			}
			yield return new WaitForSeconds(0.1f);
		}
		// loc1 is gone for good. The ally base stays hidden until stage three, and the portal is
		// pointed at location[2] but kept closed.
		UnityEngine.Object.Destroy(loc1);
		loc2.SetActive(true);
		Message.Hide();
		allyBase.SetActive(false);
		portal301.location = location[2];
		portal301.DisablePortal();
		int i = 0;
		int length = beams.Length;
		while (i < length)
		{
			beams[i].SetActive(false);
			i++;
		}
		yield return null;
		SetupTransporter();
		yield return new WaitForSeconds(1f);
		ShipConsole.Show("tM9_C2");
		while (true)
		{
			if (!ShipConsole.IsVisible())
			{
				break;
			}
			yield return new WaitForSeconds(0.3f);
		}
		currentStep++;
		yield return new WaitForSeconds(6f);
		spySquadron.hold = false;
		// The transporter waits while the spies fight, and its hold is released once the fight is
		// over.
		transporterEngine.hold = true;
		MusicManager.SetType(MusicType.battle);
		// Shows the count of spy ships left each second until none remain.
		while (spySquadron.CountCurrentShips() > 0)
		{
			Message.Show("tDestroyEnemies", spySquadron.CountCurrentShips());
			yield return new WaitForSeconds(1f);
		}
		missionStep = currentStep;
		transporterEngine.hold = false;
		Message.Hide();
		MusicManager.SetType(MusicType.exploration);
		portal301.EnablePortal();
		// Turns each beam back on and sends it OnSpawned.
		for (i = 0; i < beams.Length; i++)
		{
			beams[i].SetActive(true);
			beams[i].SendMessage("OnSpawned");
		}
		Message.Show("tPortalJump");
		Voice.Play("u Execute hiperjump");
		while (true)
		{
			if (Player.GetLocation() == location[2])
			{
				break;
			}
			yield return new WaitForSeconds(0.1f);
		}
		UnityEngine.Object.Destroy(loc2);
		loc3.SetActive(true);
		MusicManager.SetType(MusicType.battle);
		Message.Hide();
		Navigation.Disable();
		// The ally base reappears at baseJumpPosition.
		allyBase.transform.position = baseJumpPosition.position;
		allyBase.transform.rotation = baseJumpPosition.rotation;
		allyBase.SetActive(true);
		yield return null;
		int i2 = 0;
		int length2 = destructionObjects.Length;
		// Destruction objects leave the radar until the dreadnought targets are gone.
		while (i2 < length2)
		{
			Radar.Remove(destructionObjects[i2]);
			i2++;
		}
		// Every ScreenQuad under the dreadnought's ship becomes a target. GetCannonsCount counts
		// the ones still alive.
		dreadnoughtObjectives = sDreadnought.ship.GetComponentsInChildren<ScreenQuad>();
		int i3 = 0;
		int length3 = dreadnoughtObjectives.Length;
		while (i3 < length3)
		{
			((ScreenQuad)dreadnoughtObjectives[i3]).enabled = true;
			i3++;
		}
		// Places the allied squadron 5 units behind the player.
		allies.gameObject.transform.position = Player.Pos() - Player.Forward() * 5f;
		StartCoroutine(BaseDistCheck());
		ShipConsole.Show("tM9_C3");
		while (true)
		{
			if (!ShipConsole.IsVisible())
			{
				break;
			}
			yield return new WaitForSeconds(0.3f);
		}
		// Releases the allies and starts rockets, then releases the enemies one second later.
		allies.hold = false;
		StartCoroutine(RocketDrop());
		yield return new WaitForSeconds(1f);
		enemySquadron.hold = false;
		while (true)
		{
			int cannonsCount = GetCannonsCount();
			if (cannonsCount == 0)
			{
				break;
			}
			if (!waitMessage)
			{
				Message.Show("tM9_3", cannonsCount);
			}
			yield return new WaitForSeconds(0.5f);
		}
		// Resets missionStep so it can serve as the phase for the destruction-object loop below.
		currentStep = missionStep = 0;
		int j = 0;
		int length4 = destructionObjects.Length;
		while (j < length4)
		{
			// Entries that are already destroyed are skipped here and in the loops below.
			if (!destructionObjects[j])
			{
				j++;
				continue;
			}
			((ScreenQuad)destructionObjects[j].GetComponent(typeof(ScreenQuad))).enabled = true;
			Hull hull = (Hull)destructionObjects[j].GetComponent(typeof(Hull));
			hull.immune = false;
			hull.addToInfoCursor = true;
			Radar.Add(destructionObjects[j], 1, eParty.enemy);
			j++;
		}
		while (true)
		{
			int objectiveCount = GetObjectiveCount();
			if (objectiveCount == 0)
			{
				break;
			}
			// Say there are 5 objects. Once 3 are destroyed, the count is 2 and phase 1 begins:
			// the remaining objects become immune, drop off the cursor, markers and radar, and the
			// frigate spawner turns on. When sFrigate.ship becomes null, phase 2 restores them.
			// After that, only the count message shows.
			if (objectiveCount <= 2 && missionStep < 2)
			{
				if (missionStep == 0)
				{
					missionStep = 1;
					int k = 0;
					int length5 = destructionObjects.Length;
					while (k < length5)
					{
						if (!destructionObjects[k])
						{
							k++;
							continue;
						}
						Hull hull = (Hull)destructionObjects[k].GetComponent(typeof(Hull));
						hull.immune = true;
						hull.addToInfoCursor = false;
						((ScreenQuad)destructionObjects[k].GetComponent(typeof(ScreenQuad))).enabled = false;
						Radar.Remove(destructionObjects[k]);
						k++;
					}
					sFrigate.gameObject.SetActive(true);
					if (!waitMessage)
					{
						Message.Show("tM9_4");
					}
				}
				else if (missionStep == 1)
				{
					if (sFrigate.ship != null)
					{
						if (!waitMessage)
						{
							Message.Show("tM9_4");
						}
					}
					else
					{
						missionStep = 2;
						int l = 0;
						int length6 = destructionObjects.Length;
						while (l < length6)
						{
							if (!destructionObjects[l])
							{
								l++;
								continue;
							}
							Hull hull = (Hull)destructionObjects[l].GetComponent(typeof(Hull));
							hull.immune = false;
							hull.addToInfoCursor = true;
							((ScreenQuad)destructionObjects[l].GetComponent(typeof(ScreenQuad))).enabled = true;
							Radar.Add(destructionObjects[l], 1, eParty.enemy);
							l++;
						}
					}
				}
			}
			else if (!waitMessage)
			{
				Message.Show("tM9_1", objectiveCount);
			}
			yield return new WaitForSeconds(0.5f);
		}
		Message.Hide();
		// After the objects, the remaining enemy squadron must be cleared.
		while (true)
		{
			if (enemySquadron.CountCurrentShips() <= 0)
			{
				break;
			}
			Message.Show("tDestroyEnemies", enemySquadron.CountCurrentShips());
			yield return new WaitForSeconds(1f);
		}
		Message.Hide();
		yield return new WaitForSeconds(5f);
		// A scripted jump: the player stops, flashes, is moved to fixed coordinates and angles,
		// and then the dreadnought jumps out.
		Player.SetSpeed(0);
		Player.gameObj.SendMessage("FlashJumpStart", 1f);
		yield return new WaitForSeconds(1f);
		Player.SetPos(1000f, 550f, 1100f);
		Player.Pivot().transform.localEulerAngles = new Vector3(15f, -105f, 0f);
		Player.gameObj.SendMessage("FlashJumpEnd", 1f);
		yield return new WaitForSeconds(1f);
		sDreadnought.ship.SendMessage("JumpOut", 5f);
		ShipConsole.Show("tM9_C4");
		while (true)
		{
			if (!ShipConsole.IsVisible())
			{
				break;
			}
			yield return new WaitForSeconds(0.3f);
		}
		yield return new WaitForSeconds(1f);
		ShipConsole.Show("tM9_CFinal");
		while (true)
		{
			if (!ShipConsole.IsVisible())
			{
				break;
			}
			yield return new WaitForSeconds(0.3f);
		}
		yield return new WaitForSeconds(1f);
		StartCoroutine(TheEnd());
	}

	/// <summary>
	/// Counts entries that are not destroyed. Unity's bool conversion treats destroyed objects as
	/// false.
	/// </summary>
	private int GetObjectiveCount()
	{
		int count = 0;
		for (int i = 0; i < destructionObjects.Length; i++)
		{
			if (destructionObjects[i])
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Needs dreadnoughtObjectives, which is only set in stage three. A destroyed ScreenQuad is not
	/// counted.
	/// </summary>
	private int GetCannonsCount()
	{
		int count = 0;
		for (int i = 0; i < dreadnoughtObjectives.Length; i++)
		{
			if (dreadnoughtObjectives[i])
			{
				count++;
			}
		}
		return count;
	}

	private void SetupTransporter()
	{
		// The as cast gives null if the ship has no CargoHolder.
		CargoHolder cargo = sTransporter.ship.GetComponent(typeof(CargoHolder)) as CargoHolder;
		cargo.AddCargo(1, 2);
		cargo.AddCargo(3, 1);
		cargo.AddCargo(4, 2);
		ShipAI ai = sTransporter.ship.GetComponent(typeof(ShipAI)) as ShipAI;
		ai.hull.immune = true;
		// The transporter engine is kept so that Flow can hold and release it during the spy
		// fight.
		transporterEngine = ai.engine;
		transporterEngine.Forward();
		transporterEngine.hold = false;
	}

	private IEnumerator BaseDistCheck()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
			// Once the ally base is within 1000 units of the enemy station, its engine is held and
			// the check ends.
			if (!((allyBase.transform.position - enemyStation.transform.position).magnitude >= 1000f))
			{
				ShipEngine shipEngine = (ShipEngine)allyBase.GetComponent(typeof(ShipEngine));
				shipEngine.hold = true;
				break;
			}
		}
	}

	public virtual IEnumerator TheEnd()
	{
		// Unlocks the next mission and saves the profile before the fade, then loads the return
		// scene after one second.
		MissionSelect.ActivateNextMission();
		Profile.Save();
		FadeInOut.Out(1);
		yield return new WaitForSeconds(1);
		SceneManager.LoadScene(LoadingLevel.levelBackFromMission);
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
