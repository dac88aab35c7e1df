/*
 * Runs a randomized hunt across three of the configured locations. Awake chooses three location
 * indices and a random starting one among them. Flow keeps the matching location object active as
 * the player travels, until every squadron reports zero ships. A success message then leads to
 * TheEnd, which fades out and returns to the mission scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

[System.Serializable]
public class Mission_101 : MonoBehaviour
{
	/// <summary>
	/// A value of 0 or more replaces the randomly chosen first index; -1 keeps it random.
	/// </summary>
	public int forceLocation = -1;

	public int[] location;
	public Transform start;

	public GameObject loc1;
	public GameObject loc2;
	public GameObject loc3;

	public Squadron[] squadron;

	public int[] locNum;

	void Awake()
	{
		if (gameObject.name.Contains("(Clone)"))
		{
			locNum = new int[3];
			locNum[0] = Rnd.R(0, location.Length);
			if (forceLocation > -1)
				locNum[0] = forceLocation;
			// Each next index steps forward by a random offset and wraps with modulo. For example,
			// with 6 locations delta is 3; locNum[0]=4 plus an offset of 2 gives (4+2)%6=0.
			int delta = location.Length / 2;
			locNum[1] = (locNum[0] + Rnd.R(1, delta)) % location.Length;
			locNum[2] = (locNum[1] + Rnd.R(1, delta)) % location.Length;
			Debug.Log(locNum[0] + "  " + locNum[1] + "  " + locNum[2]);
			// Chooses which of the three picked locations the player starts in, and only the
			// matching area object is active.
			int startArea = Rnd.R(0, 3);
			LocationsManager.startLocation = location[locNum[startArea]];

			loc1.SetActive(startArea == 0);
			loc2.SetActive(startArea == 1);
			loc3.SetActive(startArea == 2);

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
		Player.locationRadius = 2000;
		Player.levelToLoadOnDeath = "space";
		yield return null;
		MusicManager.Battle();

		Player.SetMaxRockets();
		Navigation.AddLocations(new int[] {location[locNum[0]], location[locNum[1]], location[locNum[2]]});
		Navigation.Enable();
		start.GetComponent<Renderer>().enabled = false;

		Player.SetSpeed(1);
		Player.SetPos(start.position);
		Player.SetRotation(start.rotation);

		// Starts above zero only so the loop body runs; each pass replaces it with the total ship
		// count of all squadrons.
		int count = 5;

		int lastLocation = Player.GetLocation();
		while (count > 0)
		{
			// On a location change, all three area objects are hidden and the one matching the new
			// location is shown; a location outside the three leaves all of them hidden.
			if (lastLocation != Player.GetLocation())
			{
				lastLocation = Player.GetLocation();
				loc1.SetActive(false);
				loc2.SetActive(false);
				loc3.SetActive(false);
				if (Player.GetLocation() == location[locNum[0]])
					loc1.SetActive(true);
				else if (Player.GetLocation() == location[locNum[1]])
					loc2.SetActive(true);
				else if (Player.GetLocation() == location[locNum[2]])
					loc3.SetActive(true);
			}

			count = 0;
			foreach (var sq in squadron)
				count += sq.CountAllShips();
			
			yield return new WaitForSeconds(0.5f);
		}

		ShipConsole.Show("Mission Accomplished");
		while (ShipConsole.IsVisible())
			yield return new WaitForSeconds(0.3f);

		StartCoroutine(TheEnd());
	}

	public virtual IEnumerator TheEnd()
	{
		FadeInOut.Out(1);
		yield return new WaitForSeconds(1);
		SceneManager.LoadScene(LoadingLevel.levelBackFromMission);
	}
}
