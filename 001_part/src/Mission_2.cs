/*
 * Scripts a mission as one coroutine chain. Awake keeps only a cloned instance, sets the start
 * location and holds the squadron; Start docks the player and launches Flow. Flow moves through
 * steps of console and message text, and each step waits by polling a condition: console closed,
 * player turned, undocked, satellites destroyed, location reached, docked. TheEnd then saves
 * progress and loads the return scene. The location array needs at least three entries: the start,
 * the first jump target and the portal target.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Mission_2 : MonoBehaviour
{
	public int[] location;

	public Transform start;

	public GameObject loc1;

	public GameObject loc2;

	public GameObject portalQuad;

	public Squadron squadron;

	private GameObject[] satellites;

	public virtual void Awake()
	{
		// Only an instance whose name contains "(Clone)" sets up the mission; any other instance
		// destroys its own GameObject.
		if (gameObject.name.Contains("(Clone)"))
		{
			LocationsManager.startLocation = location[0];
			// The squadron stays on hold until Flow releases it, after the first satellite is
			// destroyed and the following messages have played.
			squadron.hold = true;
			loc1.SetActive(true);
			loc2.SetActive(false);
			portalQuad.SetActive(false);
		}
		else
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void Start()
	{
		Player.Dock();
		StartCoroutine(Flow());
	}

	public virtual IEnumerator Flow()
	{
		MusicManager.Exploration();
		start.GetComponent<Renderer>().enabled = false;
		// Collected once, so destroyed satellites stay in the array; Unity's bool conversion
		// reports a destroyed GameObject as false, which is how the loops below count survivors.
		satellites = GameObject.FindGameObjectsWithTag("Objective");
		Navigation.Disable();
		Navigation.AddLocations(location);
		ShipConsole.Show("tM2_C1");
		Player.SetSpeed(0);
		Player.SetPos(start.position);
		Player.SetRotation(start.rotation);
		while (ShipConsole.IsVisible())
		{
			yield return new WaitForSeconds(0.3f);
		}
		Message.Show("tM1_1");
		// Waits until the player turns away: the dot product must fall to 0.999 or below, about
		// 2.6 degrees off start.forward for unit vectors.
		while (Vector3.Dot(Player.Forward(), start.forward) > 0.999f)
		{
			yield return new WaitForSeconds(1f);
		}
		Message.Show("tUndock");
		while (Player.docked)
		{
			yield return new WaitForSeconds(1f);
		}
		Message.Show(Trl.GetFormat("tM2_1", satellites.Length.ToString()));
		// Polls every second until the surviving count drops below the total; with 5 satellites,
		// the loop ends once one is destroyed and count becomes 4.
		int count = satellites.Length;
		while (count == satellites.Length)
		{
			yield return new WaitForSeconds(1f);
			count = 0;
			int i = 0;
			int total = satellites.Length;
			while (i < total)
			{
				GameObject satellite = satellites[i];
				if (satellite)
				{
					count++;
				}
				i++;
			}
		}
		MusicManager.Battle();
		yield return new WaitForSeconds(1f);
		Message.Show("tM2_2", 8f);
		yield return new WaitForSeconds(10f);
		squadron.hold = false;
		Message.Show("tM2_3", 10f);
		yield return new WaitForSeconds(10f);
		// count carries over from the first loop, so if every satellite is already gone it is 0
		// and this update loop is skipped.
		while (count > 0)
		{
			count = 0;
			int i = 0;
			int total = satellites.Length;
			while (i < total)
			{
				GameObject satellite = satellites[i];
				if (satellite)
				{
					count++;
				}
				i++;
			}
			Message.Show(Trl.GetFormat("tM2_1", count.ToString()));
			yield return new WaitForSeconds(1f);
		}
		Message.Hide();
		MusicManager.Exploration();
		Message.Show("tM2_4");
		Voice.Play("u Execute hiperjump");
		Navigation.EnableOne(location[1]);
		while (Player.GetLocation() != location[1])
		{
			yield return new WaitForSeconds(0.1f);
		}
		Message.Hide();
		UnityEngine.Object.Destroy(loc1);
		// The portal is disabled and retargeted to location[2] before the player reaches it, so it
		// only works after EnablePortal below.
		Portal portal = LocationsManager.GetPortal();
		portal.DisablePortal();
		portal.location = location[2];
		Message.Show("tM2_5", 3f);
		yield return new WaitForSeconds(2f);
		Message.Hide();
		ShipConsole.Show("tM2_C2");
		while (ShipConsole.IsVisible())
		{
			yield return new WaitForSeconds(0.3f);
		}
		Message.Show("tM2_6");
		portalQuad.transform.position = portal.transform.position;
		portalQuad.SetActive(true);
		// 250000 is a squared distance, so the wait ends once the player is within 500 units of
		// the portal.
		while ((Player.Pos() - portal.gameObject.transform.position).sqrMagnitude > 250000f)
		{
			yield return new WaitForSeconds(0.3f);
		}
		UnityEngine.Object.Destroy(portalQuad);
		Message.Show("tM2_7");
		Voice.Play("u Execute hiperjump");
		portal.EnablePortal();
		while (Player.GetLocation() != location[2])
		{
			yield return new WaitForSeconds(0.1f);
		}
		Navigation.Disable();
		Message.Hide();
		loc2.SetActive(true);
		yield return new WaitForSeconds(2f);
		Message.Show("tM2_8");
		while (!Player.docked)
		{
			yield return new WaitForSeconds(0.1f);
		}
		Message.Hide();
		yield return new WaitForSeconds(3f);
		ShipConsole.Show("tM2_C3");
		while (ShipConsole.IsVisible())
		{
			yield return new WaitForSeconds(0.3f);
		}
		StartCoroutine(TheEnd());
	}

	/// <summary>
	/// Unlocks the next mission and saves the profile before fading, then loads the return scene
	/// after a one-second wait.
	/// </summary>
	public virtual IEnumerator TheEnd()
	{
		MissionSelect.ActivateNextMission();
		Profile.Save();
		FadeInOut.Out(1);
		yield return new WaitForSeconds(1f);
		UnityEngine.SceneManagement.SceneManager.LoadScene(LoadingLevel.levelBackFromMission);
	}

	public virtual void Main()
	{
	}
}
