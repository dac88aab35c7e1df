/*
 * Runs mission six as a scripted coroutine, with a checkpoint that skips its first half. On a
 * fresh start, Flow jumps to location[1] and then through a portal to location[2]. There the
 * player destroys the boxes under boxParent, fights squadron[0] and collects the parts gathered
 * under partsParent before docking and saving the checkpoint. From there, both paths attach the
 * camouflage to the player and jump to location[3]. There a transporter follows a path while
 * Co_ExaminePoints runs in parallel; the shared examined and goodAnswer fields coordinate the two
 * coroutines. After a gravitor is destroyed, the player jumps to location[4] and TheEnd unloads
 * the mission.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

[System.Serializable]
public class Mission_6 : MonoBehaviour
{
	/// <summary>
	/// Indexes 0 to 4 are the start location, the first jump, the portal target, the third jump and
	/// the final jump.
	/// </summary>
	public int[]				location; 
	public Transform			start;
	public Transform			checkpoint;
	public GameObject 			loc1;
	public GameObject 			loc2;
	public GameObject 			loc3;

	public Squadron[]			squadron;

	public Material[]			camuflageMat;
	public float 				combineSpeed = 2;
	public float 				combineDelay = 0.5f;

	public GameObject 			boxParent;
	public Transform 			partsParent;
	public Transform[]			examinePoints;

	public GameObject 			dropPrefab;

	public Spawner				sTransporter;
	public ShipPath 			transporterPath;
	public Spawner				gravitor;

	public GameObject			camouflage;

	/// <summary>
	/// Index of the next examine point; Co_ExaminePoints advances it and Flow reads it.
	/// </summary>
	private int					examined;
	/// <summary>
	/// While true, OnDestroyObjective spawns drops; it is set when squadron[0] is released and
	/// cleared after the parts are collected.
	/// </summary>
	private bool				requestObjectives;
	private int 				missionStep;
	private int 				currentStep;
	private CargoHolder 		transporterCargo;
	/// <summary>
	/// Keeps Co_ExaminePoints looping; Flow clears it to stop the coroutine.
	/// </summary>
	private bool 				goodAnswer = true;

	//============================================================
	public virtual void Awake()
	{
		if (gameObject.name.Contains("(Clone)"))
		{
			// With a saved checkpoint, the player starts at location[2] instead of location[0].
			if (!MissionCheckpoint.HasCurrentMission())
				LocationsManager.startLocation = location[0];
			else
				LocationsManager.startLocation = location[2];
			loc1.SetActive(true);
			loc2.SetActive(false);
			loc3.SetActive(false);
			// The camouflage stays hidden until Flow attaches it to the player.
			camouflage.SetActive(false);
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
		Navigation.Disable();
		Navigation.AddLocations(location);
		if (!MissionCheckpoint.HasCurrentMission())
		{
			Player.SetPos(start.position);
			Player.SetRotation(start.rotation);
			ShipConsole.Show("tM6_C1");
			while (ShipConsole.IsVisible()) yield return new WaitForSeconds(0.3f);
			// The speed starts at 0.3 and is raised to 1 after 0.4 s.
			Player.SetSpeed(0.3f);
			Message.Show("tExecuteJump");
			Voice.Play("u Execute hiperjump");
			Navigation.EnableOne(location[1]);
			yield return new WaitForSeconds(0.4f);
			Player.SetSpeed(1);
			while (Player.GetLocation() != location[1]) yield return new WaitForSeconds(0.1f);

			Destroy(loc1);
			Message.Hide();
			Player.SetSpeed(1);
			Navigation.Disable();
			// Navigation is disabled and the portal is pointed at location[2], so the player can
			// only continue through the portal.
			var p = LocationsManager.GetPortal();
			p.location = location[2];
			yield return new WaitForSeconds(1);

			Message.Show("tPortalJump");
			while (Player.GetLocation() != location[2]) yield return new WaitForSeconds(0.1f);

			loc2.SetActive(true);
			Player.SetSpeed(1);
			Message.Hide();
			yield return new WaitForSeconds(1);

			Voice.Play("u Search for targets");
			// scount starts at 1 so the loop is entered. The release check runs before the loop
			// test, so squadron[0] is released once fewer than 2 boxes remain, even if the last
			// two go at once.
			var scount = 1;
			while (scount != 0)
			{
				scount = boxParent.transform.childCount;
				if (scount < 2 && squadron[0].hold)
				{
					MusicManager.SetType(MusicType.battle);
					squadron[0].hold = false;
					Message.Show("tM6_2");
					requestObjectives = true;
					yield return new WaitForSeconds(5);
				}
				Message.Show("tM6_1", scount);
				yield return new WaitForSeconds(1);
			}
			Message.Hide();
			while(squadron[0].CountCurrentShips() > 0)
			{
				Message.Show("tDestroyEnemies", squadron[0].CountCurrentShips());
				yield return new WaitForSeconds(0.5f);
			}
			Message.Hide();
			MusicManager.SetType(MusicType.exploration);

			GameObject[]	parts = null;
			// Collectibles whose names contain "CosmicTrash" are moved under partsParent with
			// their markers on, next to any drops spawned there. The loop below ends only when
			// partsParent has no children left.
			parts = GameObject.FindGameObjectsWithTag("Collectible");
			for(var i = 0; i < parts.Length; i++)
				if (parts[i].name.IndexOf("CosmicTrash") != -1)
				{
					parts[i].transform.parent = partsParent;
					((Collectible)parts[i].GetComponent(typeof(Collectible))).displayMarker = true;
				}

			scount = partsParent.childCount;

			while(scount != 0)
			{
				scount = partsParent.childCount;
				Message.Show("tM6_5", scount);
				yield return new WaitForSeconds(1);
			}
			Message.Hide();

			requestObjectives = false;
			ShipConsole.Show("tM6_C4");
			while (ShipConsole.IsVisible()) yield return new WaitForSeconds(0.3f);

			Message.Show("tDock");
			while (!Player.docked) yield return new WaitForSeconds(0.5f);
			Message.Hide();

			Player.gameObj.SendMessage("FlashJumpStart", 0.5f);
			yield return new WaitForSeconds(1);

			// The checkpoint is saved after docking, so a reload takes the else branch.
			MissionCheckpoint.SetCheckpoint();
		} else
		{
			// The resumed run starts docked, with loc2 shown, the boxes hidden and the player
			// placed at the checkpoint.
			Player.Dock();
			Destroy(loc1);
			loc2.SetActive(true);
			boxParent.SetActive(false);
			Player.SetSpeed(1);
			Player.SetPos(checkpoint.position);
			Player.SetRotation(checkpoint.rotation);
		}
		Player.TurnOff();
		camouflage.SetActive(true);
		// With zero local offset and rotation, the camouflage sits on the player's pivot and moves
		// with it.
		camouflage.transform.parent = Player.Pivot().transform;
		camouflage.transform.localPosition = Vector3.zero;
		camouflage.transform.localEulerAngles = Vector3.zero;
		yield return new WaitForSeconds(0.1f);

		Player.gameObj.SendMessage("FlashJumpEnd", 1.5f);
		yield return new WaitForSeconds(1);

		ShipConsole.Show("tM6_C5");
		while (ShipConsole.IsVisible()) yield return new WaitForSeconds(0.3f);
		Player.TurnOn();
		yield return new WaitForSeconds(0.4f);

		Message.Show("tExecuteJump");
		Voice.Play("u Execute hiperjump");
		Navigation.EnableOne(location[3]);
		while (Player.GetLocation() != location[3]) yield return new WaitForSeconds(0.1f);
		Destroy(loc2);
		Navigation.Disable();
		loc3.SetActive(true);
		Message.Hide();
		yield return null;

		// The transporter follows transporterPath with this object as its listener. Its engine is
		// held until the console closes, and its hull is marked dontTarget.
		ShipAI ai = (ShipAI)sTransporter.ship.GetComponent(typeof(ShipAI));
		ai.pathParent = transporterPath;
		ai.listener = gameObject;
		ai.followPath = true;
		StartCoroutine(ai.StartPath());
		ai.engine.hold = true;
		ai.hull.dontTarget = true;

		Party transporterParty = (Party)sTransporter.ship.GetComponent(typeof(Party));
		transporterParty.party = eParty.enemy;

		transporterCargo = (CargoHolder)sTransporter.ship.GetComponent(typeof(CargoHolder));
		transporterCargo.AddCargo(1, 2);
		transporterCargo.AddCargo(2, 2);
		transporterCargo.AddCargo(5, 1);
		yield return new WaitForSeconds(1);

		ShipConsole.Show("tM6_C6");
		while (ShipConsole.IsVisible()) yield return new WaitForSeconds(0.3f);

		ai.engine.hold = false;
		// Co_ExaminePoints runs alongside Flow. Flow waits at least 20 s, then until three points
		// are examined and the console is closed.
		StartCoroutine(Co_ExaminePoints());
		yield return new WaitForSeconds(20);

		while(examined < 3) yield return new WaitForSeconds(1);
		while(ShipConsole.IsVisible()) yield return new WaitForSeconds(3);

		// Clearing goodAnswer ends Co_ExaminePoints at its next loop test. If a point remains, its
		// marker and radar entry are removed; with five points and three examined, point 3 is
		// hidden.
		goodAnswer = false;
		if (examined < examinePoints.Length)
		{
			((ScreenQuad)examinePoints[examined].gameObject.GetComponent(typeof(ScreenQuad))).enabled = false;
			Radar.Remove(examinePoints[examined].gameObject);
		}
		Message.Hide();
		yield return new WaitForSeconds(1);

		MusicManager.SetType(MusicType.battle);
		Voice.Play("u Enemy spotted u Gravitor");
		gravitor.gameObject.SetActive(true);
		yield return null;

		// One frame after activation, the gravitor's engine is held until the console closes, and
		// then squadron[1] is released.
		ShipAI gravitorAI = (ShipAI)gravitor.ship.GetComponent(typeof(ShipAI));
		gravitorAI.engine.hold = true;
		ShipConsole.Show("tM6_C9");
		while (ShipConsole.IsVisible()) yield return new WaitForSeconds(0.3f);
		squadron[1].hold = false;
		Message.Show("tM6_7");

		while (gravitor.ship != null) yield return new WaitForSeconds(1);
		Message.Hide();
		yield return new WaitForSeconds(0.5f);

		Message.Show("tExecuteJump");
		Voice.Play("u Execute hiperjump");
		Navigation.EnableOne(location[4]);
		while (Player.GetLocation() != location[4]) yield return new WaitForSeconds(0.1f);
		Destroy(loc3);
		Navigation.Disable();

		StartCoroutine(TheEnd());
	}
	//============================================================
	public virtual IEnumerator Co_ExaminePoints()
	{
		// Shows point 0 first. Coming within 150 units of the current point hides it, shows the
		// next one and opens the console text "tM6_C7_" plus the new count, so the first point
		// gives "tM6_C7_1".
		missionStep += 1;
		((ScreenQuad)examinePoints[0].gameObject.GetComponent(typeof(ScreenQuad))).enabled = true;
		Radar.Add(examinePoints[0].gameObject, 1, eParty.none);
		Message.Show("tM6_6");
		while(examined < examinePoints.Length && goodAnswer)
		{
			if ((Player.Pos() - examinePoints[examined].position).magnitude < 150)
			{
				((ScreenQuad)examinePoints[examined].gameObject.GetComponent(typeof(ScreenQuad))).enabled = false;
				Radar.Remove(examinePoints[examined].gameObject);
				examined += 1;
				if (examined < examinePoints.Length)
				{
					((ScreenQuad)examinePoints[examined].gameObject.GetComponent(typeof(ScreenQuad))).enabled = true;
					Radar.Add(examinePoints[examined].gameObject, 1, eParty.none);
				}
				Message.Show("tM6_6");
				ShipConsole.Show("tM6_C7_"+examined);
				while (ShipConsole.IsVisible()) yield return new WaitForSeconds(0.3f);
			}
			yield return new WaitForSeconds(0.5f);
		}

		currentStep += 1;
		Message.Hide();
	}
	//============================================================
	public virtual void OnDestroyObjective(GameObject go)
	{
		// Only acts while requestObjectives is set and go has a ShipAI. The drop is parented under
		// partsParent, so the collection loop in Flow waits for it too.
		if (!requestObjectives) return;
		ShipAI ai = (ShipAI)go.GetComponent(typeof(ShipAI));
		if (!ai) return;
		var pos = go.transform.position;
		var drop = Instantiate(dropPrefab, pos, go.transform.rotation) as GameObject;
		drop.transform.parent = partsParent;
		drop.transform.GetChild(0).gameObject.SetActive(false);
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
