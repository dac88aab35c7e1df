using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Mission script for the cargo mission: transporters run A to B and B to C while the player
/// destroys every "Objective" tagged object.
/// </summary>
[System.Serializable]
public class Mission_16 : MonoBehaviour {
	//	Variables
	//	
	public	int[]			location;
	public	Transform		start;
	public	GameObject		loc1;
	public	CargoHolder		magazineA;
	public	CargoHolder		magazineB;
	public	CargoHolder		magazineC;
	public	Spawner			sTransporterAB;
	public	Spawner			sTransporterBC;
	public	ShipPath		pathAB;
	public	ShipPath		pathBC;
	//	Current state
	//	
	private	ShipAI			transporterAB;
	private	ShipAI			transporterBC;
	private	GameObject[]	boxes;
	
	//	Run on scene start
	//	
	public virtual void Awake() {
		// Only the spawned "(Clone)" instance runs the mission; other copies destroy themselves.
		if (gameObject.name.Contains("(Clone)")) {
			LocationsManager.startLocation = location[0];
			loc1.SetActive(true);
		} else Destroy(gameObject);
	}
	
	//	Start main procedure
	//	
	public virtual void Start() {
		Player.Dock();
		//	Find all boxes on the level
		boxes	= GameObject.FindGameObjectsWithTag("Objective");
		//	Add cargo to magazine A
		magazineA.AddCargo(1, 3);
		magazineA.AddCargo(3, 2);
		magazineA.AddCargo(4, 3);
		//	Add cargo to magazine B
		magazineB.AddCargo(5, 2);
		StartCoroutine(Flow());
	}
	
	//	Main workflow
	//	
	public virtual IEnumerator Flow() {
		yield return null;
		//	Play Exploration music
		MusicManager.Exploration();
		//	Disable all locations on the radar
		Navigation.Disable();
		Navigation.AddLocations(location);
		//	Teleport the player ship
		Player.SetSpeed(0);
		Player.SetRockets(0);
		Player.SetPos(start.position);
		Player.SetRotation(start.rotation);
		//	Initialize transporters
		transporterAB	= (ShipAI)sTransporterAB.ship.GetComponent(typeof(ShipAI));
		transporterBC	= (ShipAI)sTransporterBC.ship.GetComponent(typeof(ShipAI));
		transporterAB.pathParent	= pathAB;
		transporterBC.pathParent	= pathBC;
		transporterAB.CargoJob(magazineA, magazineB);
		transporterBC.CargoJob(magazineB, magazineC);
		//	Show command
		ShipConsole.Show("tM16_C1");
		while (ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);
		//	Give control back to the player
		Player.SetSpeed(0.5f);
		//	Count remaining objectives
		int	count	= CountObjects(boxes);
		// With no Objective objects the count starts at 0 and the loop is skipped, so the mission
		// ends right after the first command.
		while (count != 0) {
			yield return new WaitForSeconds(1);
			count	= CountObjects(boxes);
			Message.Show("tM16_1", count);
		}
		Message.Hide();
		//	Show command
		ShipConsole.Show("tM16_C2");
		while (ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);
		//	Finish
		StartCoroutine(TheEnd());
	}
	
	//	Complete quest
	//	
	public virtual IEnumerator TheEnd() {
		MissionSelect.ActivateNextMission();
		Profile.Save();
		FadeInOut.Out(1);
		yield return new WaitForSeconds(1);
		SceneManager.LoadScene(LoadingLevel.levelBackFromMission);
	}
	
	//	Count active objects
	//	
	public virtual int CountObjects(GameObject[] go) {
		var	sum	= 0;
		for (var i = 0; i < go.Length; i++)
			if (go[i])
				sum++;
		return sum;
	}
}
