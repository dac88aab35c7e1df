/*
 * Runs a scripted mission as a chain of coroutines. Awake keeps only an instantiated clone and
 * shows the first location. Start launches Flow, which takes the player through a hyperjump, a
 * two-phase battle, a cruiser destroying a portal ship, a second jump and a gate activation, and
 * then calls TheEnd to leave the level. Flow advances by polling console dialogs, player location,
 * distance and facing with WaitForSeconds. GateActivation runs as a separate coroutine and tells
 * Flow it has finished through the shared gateActive flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
[System.Serializable]
public class Mission_8 : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the start location, 1 is the battle jump target, and 2 is the gate jump target
    /// and portal301's destination, so at least three entries are required.
    /// </summary>
    public int[] location;
    public Transform start;
    public GameObject loc1;
    public GameObject loc2;
    public GameObject loc3;
    [Header("Gate")]
    public GameObject[] beams;
    public Transform beamPoint;
    public Transform[] activationPoint;
    public GameObject[] gateObjective;
    public Portal portal301;
    public Spawner[] guards;
    public ShipPath guardPath;
    [Header("Battle")]
    public Spawner spawnerCruiser;
    public Squadron[] sqEnemy;


    public Squadron sqAlly;
    public Spawner portal300;

    /// <summary>
    /// Set only by GateActivation once every activation point is done; Flow polls it to continue.
    /// </summary>
    private bool gateActive;
    /// <summary>
    /// Count of activated beams; it is never reset, so GateActivation assumes a single run.
    /// </summary>
    private int gateNums;

    void Awake()
    {
        // Only an instantiated copy runs the mission; any other instance destroys itself.
        if (gameObject.name.Contains("(Clone)"))
        {
            LocationsManager.startLocation = location[0]; //set start location
            loc1.SetActive(true);
            loc2.SetActive(false);

            loc3.SetActive(false);
            // Beams start inactive because GateActivation uses activeInHierarchy to tell which
            // points are still pending.
            for (int i = 0; i < beams.Length; i++)
            {
                beams[i].SetActive(false);
            }
        }
        else
        {
            Destroy(gameObject);//to avoid dubbing missions
        }
    }

    void Start()
    {
        StartCoroutine(Flow());
    }

    public IEnumerator GateActivation()
    {
        for (int i = 0; i < gateObjective.Length; i++)
        {
            Radar.Add(gateObjective[i], 1, eParty.none);
            gateObjective[i].gameObject.GetComponent<ScreenQuad>().enabled = true;
        }

        // Each pass activates at most one inactive beam whose point is within 100 units, then
        // breaks. The refreshed count appears on the next pass, so after one of three gates the
        // message shows 2.
        while (true)
        {
                var playerPos = Player.Pos();
                 for (int i = 0; i < activationPoint.Length; i++) //for each point to activate 
                 {
                     if (!beams[i].activeInHierarchy && Vector3.Distance(playerPos, activationPoint[i].position) < 100f)
                     {

                         beams[i].SetActive(true);
                         beams[i].SendMessage("OnSpawned");
                         Radar.Remove(gateObjective[i]);
                         gateObjective[i].gameObject.GetComponent<ScreenQuad>().enabled = false;
                         gateNums++; //number of activated gates
                         if (gateNums == activationPoint.Length)
                         { //when player activated all gates
                             gateActive = true;
                             portal301.location = location [2]; //to trigger this portal
                             portal301.EnablePortal();
                             // This break leaves only the for loop; gateActive being true makes
                             // the else branch below end the while loop.
                             break;
                         }
                          break; //break cycle to update amount of needed gates
                     }
                     // Runs for every point not activated in this pass, so the same remaining
                     // count is shown repeatedly within one pass.
                     Message.Show("tM8_5", (activationPoint.Length - gateNums)); //gateActivationNumbers that is needed
                 }
                 if (!gateActive){
                     yield return new WaitForSeconds(0.1f);
                 }
            else{
                  //All gates activated
                break; //Break main while(true) cycle
            }

        } //end while(true) main loop

        Message.Hide();
    }






    //
    //
    //              FLOW MISSION
    //
    //





    public IEnumerator Flow()
    {
        yield return null;
          MusicManager.SetType(MusicType.exploration);
          Player.SetMaxRockets();
          Navigation.Disable();
		Navigation.AddLocations(location);
        Player.SetPos(start.position);
        Player.SetRotation(start.rotation);
        
		ShipConsole.Show("tM8_C1");
		// Flow blocks until the player closes the console dialog; the same pattern repeats before
		// each mission phase.
		while (ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);

		// The player starts slowly and returns to full speed after 0.4 seconds.
		Player.SetSpeed(0.3f);
		Message.Show("tExecuteJump");
		Voice.Play("u Execute hiperjump");
		Navigation.EnableOne(location[1]);

		yield return new WaitForSeconds(0.4f);
		Player.SetSpeed(1f);

		// Polls every 0.1 seconds until the jump reaches location[1], then swaps loc1 for loc2.
		while (Player.GetLocation() != location[1])
			yield return new WaitForSeconds(0.1f);

		Destroy(loc1);
		loc2.SetActive(true);
		Player.SetSpeed(1);
		Message.Hide();


        Portal portal = LocationsManager.GetPortal();
        portal.gameObject.SetActive(false);

        // The one-frame wait comes before portal300.ship is read to copy the hidden portal's
        // rotation.
        yield return null; //wait one frame
        portal300.ship.transform.rotation = portal.gameObject.transform.rotation; //sets rotation of portalEnd
        
        yield return new WaitForSeconds(1);

		//Battle
		ShipConsole.Show("tM8_C2");
		while (ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);

		MusicManager.SetType(MusicType.battle);
		Message.Show("tM8_1");
		sqEnemy[0].hold = false;
		sqEnemy[1].hold = false;
		yield return new WaitForSeconds(5);

		int frigates = 1;
		int fighters = 1;
		// Half of both wave sizes, using integer division: waves of 3 and 8 give 5, so this phase
		// ends once 4 or fewer ships remain.
		int initEnemies = (sqEnemy[0].TotalInWave() + sqEnemy[1].TotalInWave()) / 2;
		do
		{
			yield return new WaitForSeconds(1f);
			frigates = sqEnemy[0].CountCurrentShips();
			fighters = sqEnemy[1].CountCurrentShips();
			Message.Show("tDestroyEnemies", (frigates + fighters));
		} while (frigates + fighters >= initEnemies); //while number is more than half of initial number of both squadrons 
		Message.Hide();

		//Ally arrive
		sqAlly.hold = false;
		yield return new WaitForSeconds(3);
		Message.Show("tM8_2", 5f); //attack PBC...
		yield return new WaitForSeconds(5);

		//End battle
		do {
			yield return new WaitForSeconds(1f);
            frigates = sqEnemy[0].CountCurrentShips();
			fighters = sqEnemy[1].CountCurrentShips();
			Message.Show("tDestroyEnemies", frigates + fighters);
		} while (frigates + fighters > 0);
		Message.Hide();
		Message.Show("tM8_3");

        //Wait until player faces the cruiser
        Vector3 toCruiser;
        // The direction is sampled before each wait. The loop ends when the angle between the
        // player's forward vector and the cruiser direction is within about 37 degrees, where the
        // cosine is at least 0.8.
        do
        {
            toCruiser = (spawnerCruiser.ship.transform.position - Player.Pos()).normalized;
            yield return new WaitForSeconds(0.3f); //wait for move change
        } while (Vector3.Dot(Player.Forward(), toCruiser) < 0.8f);
        Message.Hide();
       

        // The portal ship is removed and exploded after a fixed 4 seconds, whatever the cannon
        // coroutine has done by then.
        StartCoroutine(spawnerCruiser.ship.GetComponent<PlasmaCannon>().Shoot(portal300.ship)); //Start shooting
        yield return new WaitForSeconds(4);


        Radar.Remove(portal300.ship);
        portal300.ship.SendMessage("DisablePortal");
        portal300.ship.SendMessage("ExplodeAtPoint", Vector3.zero);

		//Send cruiser away
		spawnerCruiser.ship.GetComponent<ShipAI>().findTargets = false;
		spawnerCruiser.ship.GetComponent<ShipEngine>().Forward();
		spawnerCruiser.ship.SendMessage("EngineOn");
		spawnerCruiser.ship.SendMessage("JumpOut", 2.0f);

		while (spawnerCruiser.ship.activeInHierarchy)
			yield return new WaitForSeconds(1f);

        //Activate Gate
		MusicManager.SetType(MusicType.exploration);
		ShipConsole.Show("tM8_C3");
		while (ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);

		Message.Show("tExecuteJump");
		Voice.Play("u Execute hiperjump");
		Navigation.EnableOne(location[2]);

		yield return new WaitForSeconds(0.4f);
		Player.SetSpeed(1f);

		while (Player.GetLocation() != location[2])
			yield return new WaitForSeconds(0.1f);

		Destroy(loc2);
		loc3.SetActive(true);
		Radar.Add(beamPoint.gameObject, 1, eParty.none);
		beamPoint.gameObject.GetComponent<ScreenQuad>().enabled = true;
		Player.SetSpeed(1);
		Message.Hide();

		// Two frames pass after loc3 is activated before the guard ships' components are read.
		yield return null;
		yield return null;

		// Each guard follows guardPath in an endless loop.
		for (int i = 0; i < guards.Length; i++)
		{
			var sai = guards[i].ship.GetComponent<ShipAI>();
			sai.pathParent = guardPath;
			sai.followPath = true;
			sai.loopPath = true;
			StartCoroutine(sai.StartPath());
		}
       

		yield return new WaitForSeconds(3);
		Message.Show("tM8_4");
		Voice.Play("u Approach target");

		// The player must come within 500 units of beamPoint to reach the gate briefing.
		while ((Player.Pos() - beamPoint.position).magnitude > 500f)
        {
            yield return new WaitForSeconds(0.3f);
        }

        Radar.Remove(beamPoint.gameObject);
        beamPoint.gameObject.GetComponent<ScreenQuad>().enabled = false;

        Message.Hide();
		ShipConsole.Show("tM8_C4");
		while (ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);

		// GateActivation runs alongside Flow; polling every 2 seconds can delay the next dialog by
		// up to that long.
		StartCoroutine(GateActivation());
		while (!gateActive)
			yield return new WaitForSeconds(2);


        Message.Hide();
		ShipConsole.Show("tM8_C5");
		while (ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);

        StartCoroutine(TheEnd());

	}

	/// <summary>
	/// Unlocks the next mission and saves the profile, then loads the return scene once the
	/// 1-second fade-out has finished.
	/// </summary>
	public IEnumerator TheEnd()
	{
        //exit level
		MissionSelect.ActivateNextMission();
		Profile.Save();
		FadeInOut.Out(1f);
		yield return new WaitForSeconds(1f);
		SceneManager.LoadScene(LoadingLevel.levelBackFromMission);

	}
}
