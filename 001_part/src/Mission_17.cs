/*
 * Runs one scripted mission as a chain of coroutines. Flow is the main sequence: it sets up the
 * intel cargo, waits for the cannons to be destroyed, then sends the transport along its path
 * twice, and finally opens the jump to the second location. Enemies runs alongside Flow and raises
 * missionStep from 1 to 3 as the corvette and frigate squadrons are wiped out. Flow waits for step
 * 3 before it allows the jump. CheckIntels fails the mission if any intel object is lost while the
 * player is still at the first location. waitMessage is shared so that Flow can keep Enemies from
 * overwriting its own messages.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Mission_17 : MonoBehaviour {

	/// <summary>
	/// CheckIntels fails the mission as soon as the number of non-null entries in intels differs
	/// from this value.
	/// </summary>
	private int totalIntels=4;

	public int[] location;
	public Transform start;

	public GameObject loc1;

	public CargoHolder holder;
	public CargoHolder endHolder;
	public Spawner[] cannons;
	public Spawner t1;
	public ShipPath tPath;
	public Squadron enemySquadron;
	public Squadron sqCorvette;
	public GameObject[] supplyDrop;
	public Squadron frigate;


	private GameObject[] intels;

	/// <summary>
	/// These are read in Start, before Flow runs, and are used to put the transport back at its
	/// starting pose for its second run.
	/// </summary>
	private Vector3 tStartPos;
	private Quaternion tStartRot;

	
	private int missionStep=0;
	private bool waitMessage=false;
	/// <summary>
	/// Counts the calls to OnPathEnd, and the parity of this count decides when the transport jumps
	/// out.
	/// </summary>
	private int pathEndCalled=0;
	public void Awake () 
	{
		// Only a cloned instance runs the mission, and the instance placed in the scene destroys
		// itself.
		if(gameObject.name.Contains("(Clone)"))
		{
			LocationsManager.startLocation = location[0];
			loc1.SetActive(true);
			t1.gameObject.SetActive(false);
		}
		else Destroy(gameObject);

	}

	public void Start()
	{
		tStartPos=t1.transform.position;
		tStartRot=t1.transform.rotation;
		StartCoroutine(Flow());
	}

	public IEnumerator Flow()
	{
		SetupIntels();
	
		MusicManager.Exploration();
		Navigation.Disable();
		Navigation.AddLocations(location);
		Player.SetSpeed(0);
		Player.SetMaxRockets();
		Player.SetPos(start.position);
		Player.SetRotation(start.rotation);
		ShipConsole.Show("tM17_C1");
		while(ShipConsole.IsVisible())
		{
			yield return new WaitForSeconds(0.3f);
		}
		//начинаем
		StartCoroutine(CheckIntels());
		Player.SetSpeed(1);
		Message.Show("tM17_1");

		// Every cargo child gets a type-2 ScreenQuad, the same marker the transport gets later.
		for(int i=0; i<holder.transform.childCount;i++)
		{
			GameObject g=holder.transform.GetChild(i).gameObject;
			g.AddComponent(typeof(ScreenQuad));
			((ScreenQuad)g.GetComponent(typeof(ScreenQuad))).SetType(2);
		}

		// дождемся уничтожения пушек
		int cannonsLeft=cannons.Length;
		// Polls once a second, and a cannon counts as alive while its Spawner still holds a
		// non-null ship. With an empty cannons array, this loop is skipped.
		while(cannonsLeft>0)
		{
			yield return new WaitForSeconds(1f);
			cannonsLeft=0;
			foreach(Spawner item in cannons)
			{
				if(item.ship!=null) cannonsLeft++;
			}
		}

		Message.Hide();
		yield return new WaitForSeconds(1f);
		Message.Show("tM17_2",4f);
		t1.gameObject.SetActive(true);
		yield return null;

		//создаем цель
		t1.ship.AddComponent(typeof(ScreenQuad));
		((ScreenQuad)t1.ship.GetComponent(typeof(ScreenQuad))).SetType(2);

		ShipAI t1ai=(ShipAI)t1.ship.GetComponent(typeof(ShipAI));
		t1ai.pathParent=tPath;
		t1ai.findCollision=false;
		t1ai.listener=gameObject;
		t1ai.followPath=true;
		t1ai.listener=gameObject;
		t1ai.pathReverse=true;
		StartCoroutine(t1ai.StartPath());
		t1ai.engine.hold=false;
		t1ai.CargoJob(holder,endHolder);
		t1ai.SetCargoAttachCount(2);

		yield return new WaitForSeconds(4f);
		StartCoroutine(Enemies());

		while(t1.ship.activeInHierarchy) 
			yield return new WaitForSeconds(1f);

		//сообщаем об успешном выполнении первой части
		waitMessage=true; //не показываем сообщения о врагах
		Message.Hide();
		ShipConsole.Show("tM17_C2");
		while(ShipConsole.IsVisible())
		{
			yield return new WaitForSeconds(0.3f);
		}

		Message.Show("tM17_5");
		//включаем спасательные шлюпки
		foreach(GameObject supply in supplyDrop) supply.SetActive(true);
		yield return new WaitForSeconds(5f);
		Message.Hide();
		waitMessage=false;//сообщения о врагах сново показываем
		// Step 1 makes Enemies release the held corvette squadron.
		missionStep=1;
		// включаем цель обратно
		
		yield return new WaitForSeconds(10f);
		// For the second run, cargo is removed, the ship is reactivated and placed at its recorded
		// start pose, and then its path and cargo job restart, with a frame yielded between these
		// steps.
		CargoHolder t1CargHol=(CargoHolder)t1.ship.GetComponent(typeof(CargoHolder));
		t1CargHol.RemoveCargo(2,false);
		t1ai.pathReverse=true;
		t1.ship.SetActive(true);
		t1.ship.transform.position=tStartPos;
		t1.ship.transform.rotation=tStartRot;
		yield return null;
		StartCoroutine(t1ai.StartPath());
		yield return null;
		t1ai.CargoJob(holder,endHolder);
		waitMessage=true;
		Message.Show("tM17_2");
		yield return new WaitForSeconds(5f);
		Message.Hide();
		waitMessage=false;
		while(t1.ship.activeInHierarchy) yield return new WaitForSeconds(1f);
		while(missionStep!=3) yield return new WaitForSeconds(1f);
		Message.Hide();
		yield return new WaitForSeconds(1f);
		Message.Show("tExecuteJump");
		Voice.Play("u Execute hiperjump");
		Navigation.EnableOne(location[1]);
		yield return new WaitForSeconds(0.4f);
		Player.SetSpeed(1);		
		// Polls every 0.1 seconds until the player arrives at location[1].
		while(Player.GetLocation() !=location[1]) 
			yield return new WaitForSeconds(0.1f);

		Destroy(loc1);
		Message.Hide();
		Player.SetSpeed(1);
		Navigation.Disable();
		yield return new WaitForSeconds(1f);

		//сообщаем о завершении
		ShipConsole.Show("tM17_C3");
		while(ShipConsole.IsVisible())
		{
			yield return new WaitForSeconds(0.3f);
		}
		StartCoroutine(TheEnd());
	}

	public void OnPathEnd(GameObject go)
	{
		pathEndCalled++;
		// The first call leaves pathEndCalled at 1 and does nothing. The second call brings it to
		// 2 and sends JumpOut with 0.
		if(pathEndCalled%2==0)
			t1.ship.SendMessage("JumpOut",(float)0);
		

	}

	public IEnumerator Enemies()
	{
		string msg1=Trl.Get("tM17_3");
		string msg2=Trl.Get("tDestroyEnemies")+" ";
		string msg3=Trl.Get("tM17_4");
		enemySquadron.hold=false;

		// Steps 0 to 2 build msg from the briefing text plus the remaining counts, for example the
		// briefing, then a new line, then the destroy text followed by 3. The loop ends once the
		// frigate is cleared at step 3.
		while(missionStep<3)
		{
			string msg=msg1;
			if(enemySquadron.CountCurrentShips()>0)
			{
				msg=msg+"\n"+msg2+enemySquadron.CountCurrentShips();
				if(!waitMessage) Message.Show(msg);
			}


			if(missionStep==1)
			{
				if(sqCorvette.CountCurrentShips()>0)
				{
					if(sqCorvette.hold) sqCorvette.hold=false;
					msg+="\n"+msg2+sqCorvette.CountCurrentShips();
					if(!waitMessage) Message.Show(msg);
				}
				else missionStep=2;
			}
			else if(missionStep==2)
			{
				// The frigate is released before its count is checked, so step 2 never stalls on a
				// held squadron.
				if(frigate.hold) frigate.hold=false;
				if(frigate.CountCurrentShips()>0)
				{
					msg+="\n"+msg3;
					if(!waitMessage) Message.Show(msg);
				}
				else missionStep=3;
			}
			else if(!waitMessage) Message.Show(msg);

			yield return new WaitForSeconds(1f);
		}
		Message.Hide();
		yield break;
	}

	public void SetupIntels()
	{
		// Each non-null cargo object becomes a friendly cargo hull with 1000 max HP and is
		// registered on the radar.
		float intelHP=1000f;
		holder.AddCargo(2,4);
		intels=holder.GetObjects();
		foreach(GameObject g in intels)
		{
			if(g==null)
			{
				continue;
			}
			Party party=(Party)g.AddComponent(typeof(Party));
			party.party=eParty.friend;
			Hull hull=(Hull)g.AddComponent(typeof(Hull));
			hull.radarType=RadarType.cargo;
			hull.type=hullType.Cargo;
			hull.maxHP=(int)(intelHP);
			hull.addToRadar=true;
			StartCoroutine(hull.AddToRadar());
		}
	}

	public IEnumerator CheckIntels()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);
			// The check stops once the player leaves location[0], so intels lost after the jump
			// cannot fail the mission.
			if(Player.GetLocation()!=location[0]) break;
			int counter=0;
			foreach(GameObject req in intels) if(req!=null) counter++;
			// A count of 3 against a totalIntels of 4, for example, shows the fail console and
			// then fades out to the return scene.
			if(counter!=totalIntels)
			{
				ShipConsole.Show("tM17_FAIL");
				while(ShipConsole.IsVisible())
				{
					yield return new WaitForSeconds(0.3f);
				}
				FadeInOut.Out(1);
				yield return new WaitForSeconds(1);
				SceneManager.LoadScene(LoadingLevel.levelBackFromMission);
				break;

			}
		}
	}

	public IEnumerator TheEnd()
	{
		// Unlocks the next mission and saves the profile before the fade and the scene change.
		MissionSelect.ActivateNextMission();
		Profile.Save();
		FadeInOut.Out(1);
		yield return new WaitForSeconds(1);
		SceneManager.LoadScene(LoadingLevel.levelBackFromMission);
	}
}
