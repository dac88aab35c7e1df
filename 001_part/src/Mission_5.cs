/*
 * Runs mission five as a scripted coroutine. Awake keeps only an instance whose name contains
 * "(Clone)", sets the start location and shows loc1. Flow then guides the player through two
 * jumps, with each location object shown in turn. Between the jumps it places the allied ships,
 * releases enemy squadrons in stages as squadron 0 shrinks, and spawns the dropC and dropR
 * pickups. Losing any convoy ship or the transporter reloads the death level. After the last jump
 * it parks the allies and calls TheEnd, which unlocks the next mission, saves and leaves the
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

[System.Serializable]
public class Mission_5 : MonoBehaviour
{
	/// <summary>
	/// Indexes 0, 1 and 2 are the start location and the targets of the first and second jumps.
	/// </summary>
	public int[]			location; 
	public Transform 		start;					
	public GameObject 		loc1;
	public GameObject 		loc2;
	public GameObject 		loc3;

	[Header("Ally")]
	public Spawner			enforcer;
	public Spawner			transporter;
	public Spawner[]		convoy;

	[Header("Squadron")]
	public Squadron[]		squadron;

	[Header("Other")]
	public GameObject 		dropCell;
	public GameObject 		dropRockets;

	[Header("Other")]
	public Transform		transporterPosition;
	public Transform		enforcerPosition;
	public Transform		jumpDir;
	public Transform		convoy1Park;
	public Transform		convoy2Park;
	public Transform		transporterPark;

	private GameObject		dropC;
	private GameObject		dropR;
	private ShipAI 			enforcerAI;
	private ShipAI			transporterAI;

	//============================================================
	public virtual void Awake()
	{
		// Unity appends "(Clone)" to instantiated copies, so only a spawned copy runs the mission;
		// any other instance destroys itself.
		if (gameObject.name.Contains("(Clone)"))
		{
			LocationsManager.startLocation = location[0];
			loc1.SetActive(true);
			loc2.SetActive(false);
			loc3.SetActive(false);
			return;
		}
		Destroy(gameObject);
	}	
	//============================================================
	public virtual void Start()
	{
		StartCoroutine(Flow());
	}
	//============================================================
	public virtual IEnumerator Flow()
	{
		MusicManager.SetType(MusicType.exploration);
		Player.SetMaxRockets();
		Player.SetPos(start.position);
		Player.SetRotation(start.rotation);

		// Navigation is disabled and then opened one location at a time with EnableOne, so the
		// player can only jump to the next step.
		Navigation.Disable();
		Navigation.AddLocations(location);
		ShipConsole.Show("tM5_C1");
		while (ShipConsole.IsVisible()) yield return new WaitForSeconds(0.3f);

		Player.SetSpeed(1);
		Message.Show("tExecuteJump");
		Voice.Play("u Execute hiperjump");
		// The loop below polls every 0.1 s until the player arrives at location[1].
		Navigation.EnableOne(location[1]);
		while (Player.GetLocation() != location[1]) yield return new WaitForSeconds(0.1f);

		Player.SetSpeed(1);
		Message.Hide();
		Destroy(loc1);
		loc2.SetActive(true);
		yield return null;

		enforcer.gameObject.SetActive(true);
		transporter.gameObject.SetActive(true);
		// One frame passes after the spawners are activated and before their ship fields are read
		// below.
		yield return null;

		enforcerAI = (ShipAI)enforcer.ship.GetComponent(typeof(ShipAI));
		enforcerAI.hull.immune = true;
	 
		transporterAI = (ShipAI)transporter.ship.GetComponent(typeof(ShipAI));
		CargoHolder cargo = (CargoHolder)transporter.ship.GetComponent(typeof(CargoHolder));
		cargo.AddCargo(1, 4);
		yield return null;
		
		// Every convoy ship is made friendly, has its engine held and gets a ScreenQuad of type 2
		// added.
		for(var i = 0; i < convoy.Length; i++)
		{
			((Party)convoy[i].ship.GetComponent(typeof(Party))).party = eParty.friend;
			((ShipAI)convoy[i].ship.GetComponent(typeof(ShipAI))).engine.hold = true;
			convoy[i].ship.AddComponent(typeof(ScreenQuad));
			((ScreenQuad)convoy[i].ship.GetComponent(typeof(ScreenQuad))).SetType(2);
		}

		// Both ships are moved to their placement transforms before they are activated.
		transporterAI.engine.hold = true;
		transporter.ship.transform.position = transporterPosition.position;
		transporter.ship.transform.rotation	= transporterPosition.rotation;
		enforcer.ship.transform.position = enforcerPosition.position;
		enforcer.ship.transform.rotation	= enforcerPosition.rotation;
		transporter.ship.SetActive(true);
		enforcer.ship.SetActive(true);
		
		squadron[0].hold = false;
		yield return new WaitForSeconds(1);

		MusicManager.SetType(MusicType.battle);
		Message.Show("tM5_1", squadron[0].CountCurrentShips());
		
		yield return new WaitForSeconds(10);
		var need_to_activate1 = true;
		var need_to_activate2 = true;
		// The loop runs while squadrons 0 and 3 still have ships. Example: if squadron 0 falls to
		// 2 ships, squadrons 1 and 2 are released; at 1 ship, squadron 3 is released. Each release
		// happens once, because of its flag.
		var scount = squadron[0].CountCurrentShips();
		var scount2 = squadron[3].CountCurrentShips();
		while (scount + scount2 > 0)
		{
			if (need_to_activate1 && scount < 3)
			{
				need_to_activate1 = false;
				squadron[1].hold = false;
				squadron[2].hold = false;
			}
			if (need_to_activate2 && scount < 2)
			{
				need_to_activate2 = false;
				squadron[3].hold = false;
			}
			// The first pass spawns dropC 70 units along convoy[0]'s negative up axis, and the
			// second pass spawns dropR the same way under convoy[1]. Unity reports destroyed
			// objects as null, so a drop that is gone is spawned again on a later pass.
			if (dropC == null)
			{
				dropC = Instantiate(dropCell, convoy[0].transform.position - convoy[0].transform.up * 70, Quaternion.identity);
				Message.Show("tM5_2");
				yield return new WaitForSeconds(5);
			}
			else if (dropR == null)
			{
				dropR = Instantiate(dropRockets, convoy[1].transform.position - convoy[1].transform.up * 70, Quaternion.identity);
				Message.Show("tM5_3");
				yield return new WaitForSeconds(5);
			}
			else
			{
				Message.Show("tM5_1", scount);
			}

			yield return new WaitForSeconds(3);

			var convoyAlive = 0;
			// A destroyed ship reads as false, so convoyAlive only counts ships that still exist.
			for(var i = 0; i < convoy.Length; i++) if (convoy[i].ship) convoyAlive++;
			// Counts convoy ships still alive; losing any convoy ship or the
			// transporter fails the mission and reloads the death level.
			if (convoyAlive < convoy.Length || !transporter.ship)
			{
				ShipConsole.Show("tM5_CFail");
				while (ShipConsole.IsVisible()) yield return new WaitForSeconds(0.3f);
				FadeInOut.Out(1);
				yield return new WaitForSeconds(1);
				SceneManager.LoadScene(Player.levelToLoadOnDeath);
				yield break;
			}
			scount = squadron[0].CountCurrentShips();
			scount2 = squadron[3].CountCurrentShips();
			// Once squadron 3 is released, its ships are added to scount, so the "tM5_1" message
			// shows both squadrons.
			if (!need_to_activate2)
				scount += squadron[3].CountCurrentShips();

		}
		// Squadron 2 is left for last; the mission waits until it is empty.
		squadron[2].hold = false;
		while(squadron[2].CountCurrentShips() > 0)
		{
			Message.Show("tDestroyEnemies", squadron[2].CountCurrentShips());
			yield return new WaitForSeconds(1);
		}

		Message.Hide();
		MusicManager.SetType(MusicType.exploration);
		Message.Hide();
		yield return new WaitForSeconds(2);

		//---------------------------- Jump1
		transporter.ship.SendMessage("JumpOut", 0f);
		convoy[0].ship.SendMessage("JumpOut", 2f);
		convoy[1].ship.SendMessage("JumpOut", 3f);
		foreach (var s in convoy)
		{
			s.ship.transform.parent = transform;
		}
		
		Navigation.EnableOne(location[2]);
		Message.Show("tExecuteJump");
		Voice.Play("u Execute hiperjump");
		while (Player.GetLocation() != location[2]) yield return new WaitForSeconds(0.1f);

		Message.Hide();
		Destroy(loc2);		
		Message.Hide();
		loc3.SetActive(true);
	
		// Indexes 0 and 1 are used here, so convoy needs at least two entries.
		transporter.ship.SetActive(true);
		convoy[0].ship.SetActive(true);
		convoy[1].ship.SetActive(true);
		transporter.ship.transform.position = transporterPark.position;
		transporter.ship.transform.rotation	= transporterPark.rotation;
		convoy[0].ship.transform.position = convoy1Park.position;
		convoy[0].ship.transform.rotation	= convoy1Park.rotation;
		convoy[1].ship.transform.position = convoy2Park.position;
		convoy[1].ship.transform.rotation	= convoy2Park.rotation;

		yield return new WaitForSeconds(4);

		ShipConsole.Show("tM5_C2");
		while (ShipConsole.IsVisible()) yield return new WaitForSeconds(0.3f);
		StartCoroutine(TheEnd());
	}
	//============================================================
	public virtual IEnumerator TheEnd()
	{
		// Unlocks the next mission, saves, fades for 1 s and then loads the return level.
		MissionSelect.ActivateNextMission();
		Profile.Save();
		FadeInOut.Out(1);
		yield return new WaitForSeconds(1);
		SceneManager.LoadScene(LoadingLevel.levelBackFromMission);
	}

	//============================================================
	public virtual void Main()
	{
	}
}
