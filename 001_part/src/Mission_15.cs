/*
 * Runs one mission as a single coroutine that moves on only when a console dialog closes, the
 * player turns or travels far enough, a jump arrives or targets are destroyed. Awake keeps only a
 * cloned instance, chooses the start location from whether a checkpoint exists, and leaves only
 * loc1 active. Flow either plays the opening tutorial and generator fight and then saves a
 * checkpoint, or puts the ship at the checkpoint. Both paths then jump to location[2], fight the
 * squadron and transporter, watch the corvette leave, release the escort and jump back to
 * location[0], so location needs at least three entries.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Mission_15 : MonoBehaviour {
	//	Variables
	//	
	public	int[]			location;
	public	Transform		start;
	public	Transform		checkpoint;
	public	GameObject		loc1;
	public	GameObject		loc2;
	public	GameObject		loc3;
	public	GameObject		loc4;
	public	GameObject		generator;
	public	Squadron		squadron;
	public	GameObject		transporter;
	public	GameObject		corvetteDocked;
	public	GameObject		corvetteFly;
	public	Spawner			escort;
	public	ShipPath		tPath;
	
	//	Run on scene start
	//	
	public virtual void Awake() {
		// Any instance whose name lacks "(Clone)" destroys itself, so the mission runs only on an
		// object instantiated at runtime.
		if (gameObject.name.Contains("(Clone)")) {
			// With no checkpoint the scene starts at location[0]; otherwise it resumes at
			// location[1], which matches the checkpoint branch of Flow.
			if (!MissionCheckpoint.HasCurrentMission())
				LocationsManager.startLocation = location[0];
			else
				LocationsManager.startLocation = location[1];
			// The squadron stays held until Flow arrives at location[2] and clears this flag.
			squadron.hold	= true;
			loc1.SetActive(true);
			loc2.SetActive(false);
			loc3.SetActive(false);
			loc4.SetActive(false);
			escort.gameObject.SetActive(false);
			generator.SetActive(false);
		} else Destroy(gameObject);
	}
	
	//	Start main procedure
	//	
	public virtual void Start() {
		StartCoroutine(Flow());
	}
	
	//	Main workflow
	//	
	public virtual IEnumerator Flow() {
		// Yields one frame, so the sequence begins on the frame after Start.
		yield return null;
		//	Play Exploration music
		MusicManager.Exploration();
		//	Set rockets value to max
		Player.SetMaxRockets();
		//	Disable all locations on the radar
		Navigation.Disable();
		Navigation.AddLocations(location);
		if (!MissionCheckpoint.HasCurrentMission()) {
			//	Teleport the player ship
			Player.Dock();
			Player.SetSpeed(0);
			Player.SetPos(start.position);
			Player.SetRotation(start.rotation);
			//	Show command
			ShipConsole.Show("tM15_C1");
			while (ShipConsole.IsVisible())
				yield return new WaitForSeconds(0.3f);
			//	Tutorial messages
			Message.Show("tM1_1");
			// A dot product above 0.999 means the ship still faces the start direction to within
			// about 2.6 degrees, so this waits for the first turn.
			while (Vector3.Dot(Player.Forward(), start.forward) > 0.999f)
				yield return new WaitForSeconds(1);
			Message.Show("tM1_2");
			// A dot product of 0 or below means the ship has turned at least 90 degrees away from
			// the start direction.
			while (Vector3.Dot(Player.Forward(), start.forward) > 0)
				yield return new WaitForSeconds(1);
			Message.Show("tM1_3");
			// A squared distance of 10000 is 100 units, so this waits until the ship is 100 units
			// from the start.
			while (Vector3.SqrMagnitude(Player.Pos() - start.position) < 10000)
				yield return new WaitForSeconds(1);
			Message.Hide();
			//	Show command
			ShipConsole.Show("tM15_C2");
			while (ShipConsole.IsVisible())
				yield return new WaitForSeconds(0.3f);
			//	Activate hyperjump
			Message.Show("tM2_4");
			Voice.Play("u Execute hiperjump");
			// Only location[1] is enabled, so this jump has a single possible target.
			Navigation.EnableOne(location[1]);
			//	Wait until we reach our destination
			while (Player.GetLocation() != location[1])
				yield return new WaitForSeconds(0.1f);
			Message.Hide();
			//	Destroy empty location immediately
			Destroy(loc1);
			loc2.SetActive(true);
			generator.SetActive(true);
			//	Show command
			ShipConsole.Show("tM15_C3");
			while (ShipConsole.IsVisible())
				yield return new WaitForSeconds(0.3f);
			//	Wait for another player actions
			yield return new WaitForSeconds(2);
			Message.Show("tM15_1");
			yield return new WaitForSeconds(5);
			MusicManager.SetType(MusicType.battle);
			// A destroyed GameObject tests as false, so the reminder repeats every 5 seconds until
			// the generator is gone.
			while (generator) {
				yield return new WaitForSeconds(5);
				Message.Show("tM15_1");
			}
			MusicManager.Exploration();
			Message.Hide();
			//	Show command
			ShipConsole.Show("tM15_C4");
			while (ShipConsole.IsVisible())
				yield return new WaitForSeconds(0.3f);
			//	Save mission
			MissionCheckpoint.SetCheckpoint();
		} else {
			// Rebuilds the state the first branch leaves behind: loc1 removed and loc2 active,
			// with the generator still inactive from Awake.
			Destroy(loc1);
			loc2.SetActive(true);
			//	Teleport the player ship
			Player.SetSpeed(1f);
			Player.SetPos(checkpoint.position);
			Player.SetRotation(checkpoint.rotation);
			yield return new WaitForSeconds(2f);
		}
		//	Activate hyperjump
		Navigation.EnableOne(location[2]);
		Message.Show("tM2_4");
		Voice.Play("u Execute hiperjump");
		yield return new WaitForSeconds(1);
		//	Wait until we reach the destination
		while (Player.GetLocation() != location[2])
			yield return new WaitForSeconds(0.1f);
		Destroy(loc2);
		loc3.SetActive(true);
		squadron.hold	= false;
		Message.Hide();
		MusicManager.SetType(MusicType.battle);
		//	Show command
		ShipConsole.Show("tM15_C5");
		while (ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);
		//	Wait until all ships are destroyed
		while (squadron.CountAllShips() > 0 || transporter) {
			Message.Show("tM15_2");
			yield return new WaitForSeconds(2);
		}
		Message.Hide();
		//	Show command
		ShipConsole.Show("tM15_C6");
		Destroy(corvetteDocked);
		corvetteFly.SetActive(true);
		while (ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);
		Message.Show("tM15_3");
		// Speeds up the corvette in steps of 10, 20 and 60 over 20 seconds before it jumps out.
		corvetteFly.SendMessage("ChangeSpeed", 10f);
		yield return new WaitForSeconds(5);
		corvetteFly.SendMessage("ChangeSpeed", 20f);
		yield return new WaitForSeconds(5);
		corvetteFly.SendMessage("ChangeSpeed", 60f);
		yield return new WaitForSeconds(10);
		Message.Hide();
		corvetteFly.SendMessage("JumpOut", 0f);
		yield return new WaitForSeconds(5);
		MusicManager.Exploration();
		//	Show command
		ShipConsole.Show("tM15_C7");
		while (ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);
		//	Wait for cutscene
		yield return new WaitForSeconds(10);
		//	Activate escort ship
		escort.gameObject.SetActive(true);
		yield return null;
		// The ship is read one frame after the escort spawner is activated. It is then set
		// friendly, renamed and sent along tPath.
		var	sAI			= (ShipAI)escort.ship.GetComponent(typeof(ShipAI));
		((Party)escort.ship.GetComponent(typeof(Party))).party	= eParty.friend;
		sAI.hull.myName	= Trl.Get("tAchilles");
		sAI.pathParent	= tPath;
		sAI.followPath	= true;
		StartCoroutine(sAI.StartPath());
		sAI.engine.hold	= false;
		//	Show command
		ShipConsole.Show("tM15_C8");
		while (ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);
		//	Activate hyperjump
		Navigation.UpdateGates();
		// The last jump returns to location[0], which is also Awake's start location when there is
		// no checkpoint.
		Navigation.EnableOne(location[0]);
		Message.Show("tM2_4");
		yield return new WaitForSeconds(5);
		//	Wait until we reach the destination
		while (Player.GetLocation() != location[0])
			yield return new WaitForSeconds(0.1f);
		Message.Hide();
		Destroy(loc3);
		loc4.SetActive(true);
		yield return new WaitForSeconds(3);
		//	Show command
		ShipConsole.Show("tM15_C9");
		while (ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);
		//	Finish
		StartCoroutine(TheEnd());
	}
	
	//	Complete quest
	//	
	public virtual IEnumerator TheEnd() {
		// Unlocks and saves before the scene change, and waits as long as the 1-second fade before
		// loading.
		MissionSelect.ActivateNextMission();
		Profile.Save();
		FadeInOut.Out(1);
		yield return new WaitForSeconds(1);
		SceneManager.LoadScene(LoadingLevel.levelBackFromMission);
	}
}
