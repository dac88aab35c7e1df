using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Ring course that shows its console text once the player reaches location 108, then ends when
/// the pilot has flown through every ring, in order.
/// </summary>
[Serializable]
public class Mission_rings : MonoBehaviour
{
	public int location;

	public Transform start;

	public GameObject rings;

	public Mission_rings()
	{
		location = 108;
	}

	public virtual void Awake()
	{
		Debug.Log("Mission1 ustawiam lokacje " + location);
		// Set in Awake so it is in place before any Start reads it.
		LocationsManager.startLocation = location;
	}

	public virtual void Start()
	{
		StartCoroutine(Flow());
	}

	public virtual IEnumerator Flow()
	{
		// Polls every 0.1 seconds until the player is in this mission's location.
		while (Player.GetLocation() != location)
		{
			yield return new WaitForSeconds(0.1f);
		}
		Navigation.Disable();
		Player.SetPos(start.position);
		Player.SetRotation(start.rotation);
		ShipConsole.Show("tQ1_1");
		while (true)
		{
			if (!ShipConsole.IsVisible())
			{
				break;
			}
			yield return null;
		}
		// A ring is flown through when the ship passes within 30 units of its centre; it then hides.
		foreach (Transform ring in rings.transform)
		{
			while ((Player.Pos() - ring.position).magnitude > 30f)
			{
				yield return null;
			}
			ring.gameObject.SetActive(false);
		}
		StartCoroutine(TheEnd());
	}

	public virtual IEnumerator TheEnd()
	{
		MissionSelect.ActivateNextMission();
		Profile.Save();
		FadeInOut.Out(1);
		yield return new WaitForSeconds(1f);
		SceneManager.LoadScene(LoadingLevel.levelBackFromMission);
	}

	public virtual void Main()
	{
	}
}
