/*
 * Scripts one mission as a single long coroutine. Awake keeps only a cloned instance and shows the
 * first location. Start launches Flow, which moves through the stages by waiting on the console,
 * the player's location and distances, and ship state between fixed delays. Ally and enemy ships
 * come from Spawner fields and are steered through their ShipAI engines. The three location
 * objects are swapped as the player reaches location[1] and location[2], and Flow finishes by
 * starting TheEnd.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mission_11 : MonoBehaviour
{
	//Navigation
	public int[] location;
	public Transform start;
	public GameObject loc1;
	public GameObject loc2;
	public GameObject loc3;

	//Spawner
	[Header("Ally")]
	public Spawner enforcer;
	public Spawner transporter;
	[Header("Enemy")]
	public Spawner sFrigate;

	//Other
	[Header("Other")]
	public Transform transporterPosition;
	public Transform enforcerPosition;
	public Transform brotherhood;

	private ShipAI enforcerAI;
	private ShipAI transporterAI;
	
	public virtual void Awake ()
	{
		// Only copies whose name has Unity's "(Clone)" suffix, added to instantiated objects, stay
		// alive; any other instance destroys itself.
		if(gameObject.name.Contains("(Clone)"))
		{
			LocationsManager.startLocation = location[0];
			loc1.SetActive(true);
			loc2.SetActive(false);
			loc3.SetActive(false);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	public virtual void Start ()
	{
		StartCoroutine(Flow());
	}
	
	public virtual IEnumerator Flow ()
	{
		//Init
		yield return null;

		// The one-frame wait before this defers these component lookups until every Awake and
		// Start of the first frame has run.
		enforcerAI = (ShipAI)enforcer.ship.GetComponent(typeof(ShipAI));
		enforcerAI.engine.hold = true;
		enforcerAI.hull.immune = true;

		transporterAI = (ShipAI)transporter.ship.GetComponent(typeof(ShipAI));
		transporterAI.engine.hold = true;
		transporterAI.findCollision = false;

		CargoHolder transporterCargo = (CargoHolder)transporter.ship.GetComponent(typeof(CargoHolder));
		transporterCargo.AddCargo(CargoType.no, 4);

		MusicManager.SetType(MusicType.exploration);
		
		Player.SetMaxRockets();
		Player.SetPos(start.position);
		Player.SetRotation(start.rotation);
		Navigation.Disable();
		Navigation.AddLocations(location);
		
		//Start of level
		ShipConsole.Show("tM11_C1");
		// Polls every 0.3 s, so the mission stays paused for as long as the console text is on
		// screen.
		while(ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);

		Player.SetSpeed(1.0f);

		Portal portal = LocationsManager.GetPortal();
		portal.location = location[1];
		portal.allowPlayerJump = false;

		Vector3 dest = new Vector3(0, 0, 400);
		transporterAI.engine.TowardPosition(dest, true);
		transporterAI.engine.hold = false;
		transporterAI.hull.immune = true;
		transporterAI.findCollision = false;
		string msg1 = Trl.Get("tM11_1");
		Message.Show(msg1);

		yield return new WaitForSeconds(2);
		enforcerAI.engine.hold = false;

		yield return new WaitForSeconds(3);
		transporterAI.engine.hold = true;
		Message.Hide();

		// The two one-frame waits after activation give the frigate spawner time to run before its
		// ship is sent through the portal.
		sFrigate.gameObject.SetActive(true);
		yield return null;
		yield return null;
		portal.ShipOut(sFrigate.ship, true);
		
		yield return new WaitForSeconds(1.5f);
		MusicManager.SetType(MusicType.battle);
		portal.DisablePortal();
		Voice.Play("u Enemy ship detected");

		yield return new WaitForSeconds(2);

		ShipAI frigateAI = (ShipAI)sFrigate.ship.GetComponent(typeof(ShipAI));
		frigateAI.engine.hold = true;
		enforcerAI.engine.hold = true;

		ShipConsole.Show("tM11_C2");
		while(ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);

		sFrigate.ship.SendMessage("HideEngines");
		enforcerAI.engine.hold = false;
		frigateAI.engine.hold = false;
		string msg2 = Trl.Get("tM11_2");
		// Repeats the message every 0.5 s until the frigate is within 300 units of the player.
		while((sFrigate.ship.transform.position - Player.Pos()).magnitude > 300)
		{
			Message.Show(msg2);
			yield return new WaitForSeconds(0.5f);
		}
		Message.Hide();

		frigateAI.findTargets = false;
		frigateAI.ForceTarget(Player.gameObj);
		frigateAI.engine.Boost(2.0f);
		yield return new WaitForSeconds(1);

		//Attack on player
		string msg3 = Trl.Get("tM11_3");
		// Loops while the frigate exists and its |x|+|y| stays under 400; for example, a frigate
		// at (250, 200) gives 450 and ends the loop.
		while(sFrigate.ship != null && Mathf.Abs(sFrigate.ship.transform.position.x) + Mathf.Abs(sFrigate.ship.transform.position.y) < 400)
		{
			Message.Show(msg3);
			yield return new WaitForSeconds(0.5f);
		}
		Message.Hide();

		portal.EnablePortal();
		frigateAI.engine.Boost(1.0f);
		transporterAI.engine.hold = false;
		portal.ShipIn(transporter.ship);
		yield return new WaitForSeconds(2);
		Message.Show("tM11_4");

		// Polls once a second until the transporter ship is no longer active in the hierarchy.
		while(transporter.ship.activeInHierarchy)
			yield return new WaitForSeconds(1);
		Message.Hide();
		yield return new WaitForSeconds(0.5f);

		portal.DisablePortal();
		ShipConsole.Show("tM11_C2_B");
		while(ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);

		if(sFrigate.ship) sFrigate.ship.SendMessage("ShowEngines");
		Message.Show("tM11_7");
		// Unity's overloaded bool check on a destroyed object returns false, so this loop ends
		// once the frigate is destroyed.
		while(sFrigate.ship)
			yield return new WaitForSeconds(1);

		Message.Hide();
		yield return new WaitForSeconds(1);

		//Jump 2
		MusicManager.SetType(MusicType.exploration);
		Message.Show("tPortalJump");
		Voice.Play("u Execute hiperjump");
		portal.EnablePortal();
		portal.allowPlayerJump = true;
		portal.ShipIn(enforcer.ship);
		// Polls every 0.1 s until the player's location matches location[1].
		while(Player.GetLocation() != location[1])
			yield return new WaitForSeconds(0.1f);
		Player.SetSpeed(1.0f);
		Message.Hide();
		// Destroying loc1 before activating loc2 means only one location object is active at a
		// time.
		Destroy(loc1.gameObject);
		loc2.SetActive(true);
		yield return null;

		//Jump 3
		enforcer.ship.SetActive(true);
		transporter.ship.SetActive(true);
		transporterAI.engine.hold = true;
		enforcerAI.engine.hold = true;
		enforcer.ship.transform.position = enforcerPosition.position;
		enforcer.ship.transform.rotation = enforcerPosition.rotation;
		transporter.ship.transform.position = transporterPosition.position;
		transporter.ship.transform.rotation = transporterPosition.rotation;

		yield return new WaitForSeconds(1f);
		ShipConsole.Show("tM11_C3");
		while(ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);

		Message.Show("tExecuteJump");
		Voice.Play("u Execute hiperjump");
		Navigation.EnableOne(location[2]);
		// Navigation.EnableOne allows this single destination, and the wait ends only when the
		// player arrives there.
		while(Player.GetLocation() != location[2])
			yield return new WaitForSeconds(0.1f);

		// The allies are hidden again once the player reaches location[2].
		enforcer.ship.SetActive(false);
		transporter.ship.SetActive(false);
		Player.SetSpeed(1.0f);
		Message.Hide();
		Destroy(loc2.gameObject);
		loc3.SetActive(true);
		yield return new WaitForSeconds(2);

		//End
		Message.Show("tM11_5");
		// Checks once a second whether the player is within 500 units of the brotherhood marker.
		while((brotherhood.position - Player.Pos()).magnitude > 500)
			yield return new WaitForSeconds(1);
		Message.Hide();

		ShipConsole.Show("tM11_C4");
		while(ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);

		Message.Show("tDock");
		while(!Player.docked)
			yield return new WaitForSeconds(1);

		// Runs as a separate coroutine, so Flow returns here as soon as TheEnd is started.
		StartCoroutine(TheEnd());
	}
	
	public virtual IEnumerator TheEnd ()
	{
		// The next mission is unlocked before the profile is saved, so the save includes it; the
		// wait matches the one-second fade before the scene loads.
		MissionSelect.ActivateNextMission();
		Profile.Save();
		FadeInOut.Out(1);
		yield return new WaitForSeconds(1);
		UnityEngine.SceneManagement.SceneManager.LoadScene(LoadingLevel.levelBackFromMission);
	}

	public virtual void Main () {}
}
