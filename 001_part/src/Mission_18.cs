/*
 * Runs a scripted escort mission across three locations, activating each location's objects in
 * turn and destroying the previous ones. Flow drives the sequence, waiting on the ship console,
 * the player's location and docking, and for the battle it starts AllyCheck, EnemyProxCheck and
 * EnemyCheck in parallel. Those coroutines share missionStep, gravitorWait and waitMessage:
 * EnemyProxCheck and EnemyCheck each start CheckStep, which advances missionStep only once the
 * transporter has reached the portal and all enemies are gone, releasing Flow. Losing the
 * transporter shows a failure console and loads the return scene; docking at the end unlocks the
 * next mission.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Mission_18 : MonoBehaviour {

	/// <summary>
	/// Index 0 is the start location, 1 the first jump target and 2 the location reached through
	/// the portal.
	/// </summary>
	public int[] location;
	public Transform start;
	public GameObject loc1;
	public GameObject loc2;
	public GameObject loc3;
	public Spawner transporter;
	public Spawner enforcer;
	public Transform tPos;
	public Squadron[] eSquadron;
	public GameObject dropRockets;
	public GameObject dropShield;
	public Spawner sGravitor;
	public Transform enforcerPos;
	public Transform enforcerParkPos;
	public Transform transporterEndPos;

	private GameObject drop;

	private Portal portal;
	private int missionStep;
	private bool gravitorWait;
	private float lastSpeed;
	private ShipAI transporterAI;
	private ShipAI enforcerAI;
	private bool waitMessage;

	public virtual void Awake(){
		// Unity appends "(Clone)" to instantiated objects, so only an instantiated copy runs the
		// mission and a copy placed in the scene removes itself.
		if (gameObject.name.Contains("(Clone)")) {
			LocationsManager.startLocation = location[0];
			loc1.SetActive(true);
			loc2.SetActive(false);
			loc3.SetActive(false);
		} else {
			Destroy(gameObject);
		}
	}

	public virtual void Start(){
		StartCoroutine(Flow());
	}

	public virtual IEnumerator Flow(){
		// Waits one frame before setup.
		yield return null;

		int currentStep = 0;

		MusicManager.SetType(MusicType.exploration);
		Player.SetMaxRockets();
		var cargo = (CargoHolder)transporter.ship.GetComponent (typeof(CargoHolder));

		transporterAI = (ShipAI)transporter.ship.GetComponent(typeof(ShipAI));
		enforcerAI = (ShipAI)enforcer.ship.GetComponent(typeof(ShipAI));
		enforcerAI.hull.immune = true;

		cargo.AddCargo(2, 4);

		enforcerAI.engine.hold = true;
		transporterAI.engine.hold = true;
		Navigation.Disable ();
		Navigation.AddLocations (location);

		ShipConsole.Show("tM18_C1");
		Player.SetPos(start.position);
		Player.SetRotation(start.rotation);
		while (ShipConsole.IsVisible()) yield return new WaitForSeconds(0.3f);

		// The transporter is released and jumps out ahead of the player, who is told to jump after
		// 3 seconds.
		transporterAI.engine.hold = false;
		transporter.ship.SendMessage ("JumpOut", 4.0f);
		yield return new WaitForSeconds (3f);

		Player.SetSpeed(1.0f);
		Message.Show ("tExecuteJump");
		Voice.Play("u Execute hiperjump");
		Navigation.EnableOne (location [1]);
		// Polls every 0.1 s until the player arrives at location 1.
		while (Player.GetLocation () != location [1])
			yield return new WaitForSeconds (0.1f);
		Destroy (loc1);
		Message.Hide ();
		Player.SetSpeed (1);
		Navigation.Disable ();

		// The enforcer stays inactive here until AllyCheck activates it 20 seconds into the
		// battle.
		enforcer.ship.SetActive (false);
		enforcer.ship.transform.position = enforcerPos.position;
		enforcer.ship.transform.rotation = enforcerPos.rotation;
		loc2.SetActive (true);
		portal = LocationsManager.GetPortal ();
		portal.location = location [2];
		portal.DisablePortal ();
		transporter.ship.transform.position = tPos.position;
		transporter.ship.transform.rotation = tPos.rotation;
		transporter.ship.SetActive (true);
		transporterAI.engine.hold = true;
		yield return new WaitForSeconds (1.0f);

		MusicManager.SetType(MusicType.battle);
		eSquadron [0].hold = false;
		eSquadron [1].hold = false;
		// lastSpeed keeps the normal speed so CheckStep can restore it once the fight ends.
		lastSpeed = transporterAI.engine.speed;
		transporterAI.engine.speed = 20;
		transporterAI.engine.TowardPosition (portal.transform.position);
		StartCoroutine (AllyCheck ());
		StartCoroutine (EnemyProxCheck ());
		StartCoroutine (EnemyCheck ());
		// Blocks until missionStep moves off 0, which only CheckStep does.
		while (currentStep == missionStep)
			yield return new WaitForSeconds (1.0f);
		currentStep = missionStep;

		portal.EnablePortal ();
		portal.ShipIn (transporter.ship);
		portal.ShipIn (enforcer.ship);
		portal.allowPlayerJump = false;
		((ScreenQuad)transporter.ship.GetComponent (typeof(ScreenQuad))).DisableScreenQuad ();
		((ScreenQuad)enforcer.ship.GetComponent (typeof(ScreenQuad))).DisableScreenQuad ();
		portal.allowPlayerJump = true;
		Message.Show ("tPortalJump");
		Voice.Play("u Execute hiperjump");
		while (Player.GetLocation () != location [2])
			yield return new WaitForSeconds (0.1f);
		Destroy (loc2);
		Message.Hide ();
		Player.SetSpeed (1);
		Navigation.Disable ();

		loc3.SetActive (true);
		yield return null;
		transporter.ship.transform.position = transporterEndPos.position;
		transporter.ship.transform.rotation = transporterEndPos.rotation;
		transporter.ship.SetActive (true);
		transporterAI.engine.hold = true;

		yield return new WaitForSeconds (0.3f);

		enforcer.ship.SetActive (true);
		// Places the enforcer 400 units ahead of the player, 90 below and 30 to the right, facing
		// the player's direction.
		enforcer.ship.transform.position = Player.Pos () + Player.Forward () * 400 - Player.Up () * 90 + Player.Right () * 30;
		enforcer.ship.transform.eulerAngles = Player.Rot ().eulerAngles;
		enforcerAI.engine.hold = true;
		yield return new WaitForSeconds (1.5f);

		enforcerAI.engine.hold = false;
		enforcerAI.engine.TowardPosition (enforcerParkPos.position, true);
		Message.Show ("tDock");
		while (!Player.docked)
			yield return new WaitForSeconds (1);
		ShipConsole.Show ("tM18_C2");
		while (ShipConsole.IsVisible ()) yield return new WaitForSeconds(0.3f);

		StartCoroutine (TheEnd ());
	}

	public virtual IEnumerator AllyCheck(){
		yield return new WaitForSeconds(20.0f);
		Message.Show("tM18_4");
		waitMessage = true;
		enforcer.ship.SetActive (true);
		enforcerAI.engine.hold = false;
		yield return new WaitForSeconds(4.0f);
		Message.Hide();
		waitMessage = false;

		while (true) {
			yield return new WaitForSeconds(1.0f);
			// Each second checks whether the transporter ship is gone; if so the mission fails and
			// the return scene loads.
			if(transporter.ship == null){
				ShipConsole.Show ("tM18_FAIL");
				while (ShipConsole.IsVisible ()) yield return new WaitForSeconds(0.3f);
				FadeInOut.Out(1);
				yield return new WaitForSeconds(1);
				SceneManager.LoadScene(LoadingLevel.levelBackFromMission);
				break;
			}
		}
	}

	public virtual IEnumerator CheckStep(){
		// Runs a single check with no loop: the transporter must have reached the portal and the
		// gravitor and both squadrons must be empty, otherwise it ends without changing anything.
		if (gravitorWait) {
			if (sGravitor.ship == null) {
				int frigateCount = 0;
				int fCount = 0;
				frigateCount = eSquadron [0].CountCurrentShips ();
				fCount = eSquadron[1].CountCurrentShips();
				if (frigateCount + fCount == 0) {
					MusicManager.SetType(MusicType.exploration);
					transporterAI.engine.speed = lastSpeed;
					transporterAI.engine.hold = false;
					yield return new WaitForSeconds(0.5f);
					// Incrementing missionStep is what lets Flow leave its wait and open the
					// portal.
					missionStep += 1;
				}
			}
		} 
	}

	public virtual IEnumerator EnemyProxCheck(){
		while (true) {
			yield return new WaitForSeconds(2.0f);
			if (transporter.ship == null) {
				break;
			}
			// Holds the transporter while any enemy is within 600 units of it and releases it
			// otherwise.
			GameObject any = ShipsManager.GetShipInRange (transporter.ship.transform.position, 600, transporter.ship, eParty.enemy);
			if (any == null) {
				if (transporterAI.engine.hold)
					transporterAI.engine.hold = false;
			} else {
				if (!transporterAI.engine.hold)
					transporterAI.engine.hold = true;
			}
			// Within 600 units of the portal the transporter stops, gravitorWait is set and
			// CheckStep runs once before this loop ends.
			if ((portal.transform.position - transporterAI.engine.frontCollidePoint.transform.position).magnitude < 600) {
				transporterAI.engine.hold = true;
				gravitorWait = true;
				StartCoroutine (CheckStep ());
				break;
			}
		}
	}

	public virtual IEnumerator EnemyCheck(){
		int frigateCount = eSquadron [0].CountCurrentShips ();
		int fCount = eSquadron[1].CountCurrentShips();
		// Continues while frigates in squadron 0, any ship of squadron 1, or the gravitor remain.
		while (frigateCount > 0 || eSquadron [1].CountAllShips () > 0 || sGravitor.ship != null) {
			string text = string.Empty;
			frigateCount = eSquadron [0].CountCurrentShips ();
			fCount = eSquadron[1].CountCurrentShips();
			// When no drop exists, spawns a new one 70 units below the transporter: rockets unless
			// Rnd.R(2) returns 1, which gives a shield.
			if (drop == null) {
				drop = (GameObject)Instantiate ((Rnd.R(2) != 1) ? dropRockets : dropShield, transporter.ship.transform.position - transporter.ship.transform.up * 70, Quaternion.identity);
				Message.Show ("tM18_2");
				yield return new WaitForSeconds(5);
			} else {
				// For example 2 frigates and 3 other ships show the translated prompt followed by
				// 5.
				if (frigateCount + fCount != 0)
					text += Trl.Get("tDestroyEnemies") + " " + (frigateCount + fCount);
				if (sGravitor.ship != null)
					text += "\n" + Trl.Get("tM18_3");

				// Skipped while AllyCheck's message is on screen so it is not overwritten.
				if (text.Length > 0 && !waitMessage)
					Message.Show (text);
			}
			yield return new WaitForSeconds(1);
		}
		Message.Hide ();
		// Gives CheckStep its chance to advance the mission once the enemies are cleared.
		StartCoroutine (CheckStep ());
	}

	public virtual IEnumerator TheEnd(){
		// Progress is unlocked and saved before fading out and loading the return scene.
		MissionSelect.ActivateNextMission();
		Profile.Save();
		FadeInOut.Out(1);
		yield return new WaitForSeconds(1);
		SceneManager.LoadScene(LoadingLevel.levelBackFromMission);
	}
}
