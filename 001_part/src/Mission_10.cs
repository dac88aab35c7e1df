/*
 * Runs a scripted mission across three locations as one coroutine. The player recruits two crew
 * ships, jumps to a second location to destroy an enemy squadron and a frigate, and approaches an
 * enemy gravitor, which is then replaced by a friendly one. A crew ship is steered to the friendly
 * gravitor and jumps away, then the player jumps to a third location. Each stage waits by polling
 * game state in timed loops, and each jump destroys the previous location object before activating
 * the next. After the first jump, CrewCheck runs beside Flow and ends the mission if both crew
 * ships become inactive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

[System.Serializable]
public class Mission_10 : MonoBehaviour
{

	/// <summary>
	/// Needs at least three entries: index 0 is the start location, and indices 1 and 2 are the
	/// jump targets, in that order.
	/// </summary>
	public int[] location;
	public Transform start;

	public GameObject loc1;
	public GameObject loc2;
	public GameObject loc3;

	public ShipAI crewMember1;
	public ShipAI crewMember2;

	public AudioSource shotSfx;


	public Spawner gravitorFriend;
	[Header("Enemy")]
	public Spawner gravitor;
	public Spawner frigate;
	public Squadron sqEnemy;

	int missionStep;

	void Awake()
	{
		// Only an instance whose name carries the clone suffix sets up the mission; any other
		// instance destroys its own GameObject.
		if (gameObject.name.Contains("(Clone)"))
		{
			LocationsManager.startLocation = location[0];
			loc1.SetActive(true);
			loc2.SetActive(false);
			loc3.SetActive(false);
		}
		else
			Destroy(this.gameObject);
	}

	void Start()
	{
		StartCoroutine(Flow());
	}

	public virtual IEnumerator Flow()
	{
		yield return null;
		MusicManager.SetType(MusicType.exploration);

		Player.SetMaxRockets();
		Navigation.Disable();
		Navigation.AddLocations(location);
		Player.SetPos(start.position);
		Player.SetRotation(start.rotation);
		crewMember1.gameObject.SetActive(true);
		crewMember2.gameObject.SetActive(true);

		ShipConsole.Show("tM10_C1");
		// Polls every 0.3 s and moves on only after the console text is dismissed.
		while (ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);

		Player.SetSpeed(0.3f);

		Message.Show("tM10_1");
		while (true)
		{
			float dist = Vector3.Distance(crewMember1.transform.position, Player.Pos());
			// Recruitment fires once the player is within 100 units of the first crew ship; the
			// second ship is recruited at the same moment, whatever its distance.
			if (dist < 100)
			{
				Player.TurnOff();
				Player.SetSpeed(0);
				((CrewMemberBehaviour)crewMember1.gameObject.GetComponent(typeof(CrewMemberBehaviour))).Recrute();
				((CrewMemberBehaviour)crewMember2.gameObject.GetComponent(typeof(CrewMemberBehaviour))).Recrute();
				CrewButton.Show();
				PilotVoiceManager.Play(ePilotVoiceType.recrute);
				Player.TurnOn();
				break;

			}
			yield return new WaitForSeconds(0.3f);
		}

		Message.Hide();
		ShipConsole.Show("tM10_C2");
		while (ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);

		Player.SetSpeed(1);
		// Both crew engines stay held until the player reaches this stage of the mission.
		crewMember1.engine.hold = false;
		crewMember2.engine.hold = false;

		Message.Show("tExecuteJump");
		Voice.Play("u Execute hiperjump");
		Navigation.EnableOne(location[1]);
		// Checked every 0.1 s, so nothing after this runs until the player's location equals
		// location[1].
		while (Player.GetLocation() != location[1])
			yield return new WaitForSeconds(0.1f);
		Destroy(loc1);
		loc2.SetActive(true);

		Message.Hide();

		yield return new WaitForSeconds(1);
		// From here on, CrewCheck polls alongside Flow and can end the mission at any later stage.
		StartCoroutine(CrewCheck());

		MusicManager.SetType(MusicType.battle);

		// The message is rebuilt every 0.5 s with the live ship count, and a frigate line is
		// appended while the frigate still exists.
		while (sqEnemy.CountCurrentShips() > 0)
		{
			string txt = Trl.Get("tDestroyEnemies") + " " + sqEnemy.CountCurrentShips();

			if (frigate.ship)
				txt += "\n" + Trl.Get("tM10_2");

			Message.Show(txt);
			yield return new WaitForSeconds(0.5f);
		}

		// The frigate can outlive the squadron, so this second loop waits until it is gone as
		// well.
		while (frigate.ship != null)
		{
			Message.Show("tM10_2");
			yield return new WaitForSeconds(0.5f);
		}

		Message.Hide();
		yield return new WaitForSeconds(1);

		Message.Show("tM10_3");

		// Approaching within 400 units of the enemy gravitor triggers the swap to the friendly
		// one.
		while ((Player.Pos() - gravitor.ship.transform.position).magnitude > 400)
			yield return new WaitForSeconds(0.5f);

		gravitorFriend.gameObject.SetActive(true);
		gravitor.ship.SetActive(false);
		Player.SetSpeed(0);
		Player.TurnOff();
		Player.DisableWeapon(2);

		yield return null;

		// Uses whichever crew member remains active; CrewCheck ends the mission only when both are
		// inactive.
		ShipAI sAI = crewMember1 != null && crewMember1.gameObject.activeInHierarchy ? crewMember1 : crewMember2;
		sAI.findCollision = false;
		// Places the crew ship 100 units below the player, along the player's up axis, before it
		// moves.
		sAI.transform.position = Player.Pos() - Player.Up() * 100;

		Message.Show("tM10_4");
		float elapsedTime = Time.time;
		// Ends when the ship is within 50 units or once 5 s have passed. The time check runs after
		// each 0.3 s wait, so the loop stops on the first check past 5 s, about 5.1 s in.
		while ((sAI.transform.position - gravitorFriend.ship.transform.position).magnitude > 50)
		{
			sAI.engine.TowardPosition(gravitorFriend.ship.transform.position - gravitorFriend.ship.transform.up * 40, true);
			yield return new WaitForSeconds(0.3f);
			if (Time.time - elapsedTime > 5)
				break;
		}

		Message.Hide();
		Player.TurnOn();
		Player.EnableWeapon(2);

		sAI.engine.EngineOff();

		// The shot sound plays 1 s after the crew engine stops, and the engine restarts 1 s after
		// the sound.
		yield return new WaitForSeconds(1);
		shotSfx.Play();
		yield return new WaitForSeconds(1);

		sAI.engine.EngineOn();
		sAI.engine.Forward();
		sAI.gameObject.SendMessage("JumpOut", 3f);

		yield return new WaitForSeconds(5);
		// The friendly gravitor jumps out 5 s after the crew ship's jump order.
		gravitorFriend.ship.SendMessage("JumpOut", 0f);

		MusicManager.SetType(MusicType.exploration);

		Player.SetSpeed(1);

		yield return new WaitForSeconds(5);

		Message.Show("tExecuteJump");
		Voice.Play("u Execute hiperjump");
		Navigation.EnableOne(location[2]);
		while (Player.GetLocation() != location[2])
			yield return new WaitForSeconds(0.1f);

		// The second location object is destroyed only after the player has arrived at
		// location[2].
		Destroy(loc2);

		Message.Hide();
		loc3.SetActive(true);

		yield return new WaitForSeconds(5);
		ShipConsole.Show("tM10_C3");
		while (ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);

		StartCoroutine(TheEnd());
	}

	/// <summary>
	/// Checks once per second. When both crew ships are inactive, it shows the failure console,
	/// waits for it to close, fades out and loads the return scene.
	/// </summary>
	public virtual IEnumerator CrewCheck()
	{
		while (true)
		{
			yield return new WaitForSeconds(1);
			if (!crewMember1.gameObject.activeInHierarchy && !crewMember2.gameObject.activeInHierarchy)
			{
				ShipConsole.Show("tM10_FAIL");
				while (ShipConsole.IsVisible())
					yield return new WaitForSeconds(0.3f);

				FadeInOut.Out(1);
				yield return new WaitForSeconds(1);
				SceneManager.LoadScene(LoadingLevel.levelBackFromMission);
				break;
			}
		}
	}

	/// <summary>
	/// Unlocks the next mission and saves the profile before fading out, so progress is kept even
	/// though the scene changes.
	/// </summary>
	public virtual IEnumerator TheEnd()
	{
		MissionSelect.ActivateNextMission();
		Profile.Save();

		FadeInOut.Out(1);
		yield return new WaitForSeconds(1);
		SceneManager.LoadScene(LoadingLevel.levelBackFromMission);
	}

	void Update()
	{

	}
}
