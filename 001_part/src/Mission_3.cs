/*
 * Scripts an escort mission across three locations: Awake keeps only a cloned instance and
 * activates loc1, and Start docks the player and runs Flow. Flow advances by polling conditions,
 * jumps to location[1], and releases three squadrons thirty seconds apart while CorvetteCheck runs
 * alongside it. The two coroutines share state: Flow writes addMessage and clears protecting once
 * every squadron is empty. CorvetteCheck shows the hull percentage plus addMessage each second,
 * and it leaves the mission if the rosynant ship is destroyed. After the fight the ship jumps out
 * and reappears beside the player at location[2], and docking ends the mission.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Mission_3 : MonoBehaviour
{
	public int[] location;

	public Transform start;

	public GameObject loc1;

	public GameObject loc2;

	public GameObject loc3;

	public Spawner rosynant;

	public GameObject rockets;

	public Squadron[] squadron;

	/// <summary>
	/// Extra status line appended under the hull readout by CorvetteCheck; an empty string adds no
	/// line.
	/// </summary>
	private string addMessage;

	/// <summary>
	/// While true, CorvetteCheck keeps refreshing the message; Flow sets it for the battle and
	/// clears it when every squadron is empty.
	/// </summary>
	private bool protecting;

	public Mission_3()
	{
		addMessage = string.Empty;
	}

	public virtual void Awake()
	{
		if (gameObject.name.Contains("(Clone)"))
		{
			LocationsManager.startLocation = location[0];
			loc1.SetActive(true);
			loc2.SetActive(false);
			loc3.SetActive(false);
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

	/// <summary>
	/// Spawns a rockets object at pos under loc2, so any drops are destroyed together with loc2
	/// when the player leaves that location.
	/// </summary>
	public virtual void DropRockets(Vector3 pos)
	{
		GameObject drop = (GameObject)UnityEngine.Object.Instantiate(rockets, pos, Quaternion.identity);
		drop.transform.parent = loc2.transform;
	}

	public virtual IEnumerator Flow()
	{
		yield return null;
		MusicManager.Exploration();
		Player.SetMaxRockets();
		Navigation.Disable();
		Navigation.AddLocations(location);
		start.GetComponent<Renderer>().enabled = false;
		Player.SetSpeed(0);
		Player.SetPos(start.position);
		Player.SetRotation(start.rotation);
		ShipConsole.Show("tM3_C1");
		while (ShipConsole.IsVisible())
		{
			yield return new WaitForSeconds(0.3f);
		}
		Message.Show("tM3_0");
		// Squared distance: waits until the player is at least 100 units from the start point.
		while ((Player.Pos() - start.position).sqrMagnitude < 10000f)
		{
			yield return new WaitForSeconds(1f);
		}
		Navigation.EnableOne(location[1]);
		Message.Show("tM3_1");
		Voice.Play("u Execute hiperjump");
		while (Player.GetLocation() != location[1])
		{
			yield return new WaitForSeconds(0.1f);
		}
		Message.Hide();
		UnityEngine.Object.Destroy(loc1);
		loc2.SetActive(true);
		// Waits one frame after activating loc2 before rosynant.ship is read.
		yield return null;
		ShipEngine engine = (ShipEngine)rosynant.ship.GetComponent(typeof(ShipEngine));
		engine.hold = true;
		// Unparented so the ship no longer follows its former parent's destruction or
		// deactivation; it is reactivated after loc2 is destroyed.
		rosynant.ship.transform.parent = null;
		((ScreenQuad)rosynant.ship.AddComponent(typeof(ScreenQuad))).SetType(2);
		yield return new WaitForSeconds(1f);
		ShipConsole.Show("tM3_C2");
		while (ShipConsole.IsVisible())
		{
			yield return new WaitForSeconds(0.3f);
		}
		Message.Show("tM3_1_5");
		yield return new WaitForSeconds(15f);
		protecting = true;
		// CorvetteCheck starts here and runs alongside Flow until protecting turns false.
		StartCoroutine(CorvetteCheck());
		engine.hold = false;
		squadron[0].hold = false;
		MusicManager.Battle();
		Player.SetSpeed(1);
		addMessage = Trl.Get("tM3_2_1") + " 4";
		yield return new WaitForSeconds(30f);
		squadron[1].hold = false;
		addMessage = Trl.Get("tM3_3");
		yield return new WaitForSeconds(30f);
		squadron[2].hold = false;
		addMessage = Trl.Get("tM3_4");
		yield return new WaitForSeconds(30f);
		// Starts above zero only to enter the loop. Every two seconds it sums CountCurrentShips
		// over all squadrons and stops at 0; for example 3 + 0 + 1 shows "4" and keeps waiting.
		int count = 10;
		while (count > 0)
		{
			yield return new WaitForSeconds(2f);
			count = 0;
			int i = 0;
			int total = squadron.Length;
			while (i < total)
			{
				Squadron squad = squadron[i];
				count += squad.CountCurrentShips();
				i++;
			}
			addMessage = Trl.Get("tM3_2_1") + " " + count;
		}
		addMessage = string.Empty;
		protecting = false;
		Message.Hide();
		MusicManager.Exploration();
		yield return new WaitForSeconds(3f);
		ShipConsole.Show("tM3_C3");
		while (ShipConsole.IsVisible())
		{
			yield return new WaitForSeconds(0.3f);
		}
		yield return new WaitForSeconds(3f);
		// Invokes JumpOut on the ship's components with a zero float argument.
		rosynant.ship.SendMessage("JumpOut", (object)(float)0);
		Navigation.EnableOne(location[2]);
		Message.Show("tM3_5");
		Voice.Play("u Execute hiperjump");
		while (Player.GetLocation() != location[2])
		{
			yield return new WaitForSeconds(0.1f);
		}
		Message.Hide();
		Message.Hide();
		UnityEngine.Object.Destroy(loc2);
		loc3.SetActive(true);
		rosynant.ship.SetActive(true);
		// Places the ship 100 along the player's forward and 50 along its right, facing the same
		// way, with its engine held again.
		rosynant.ship.transform.position = Player.Pos() + Player.Forward() * 100f + Player.Right() * 50f;
		rosynant.ship.transform.rotation = Player.Rot();
		engine.hold = true;
		yield return new WaitForSeconds(1f);
		ShipConsole.Show("tM3_C4");
		while (ShipConsole.IsVisible())
		{
			yield return new WaitForSeconds(0.3f);
		}
		Message.Show("tM3_6");
		while (!Player.docked)
		{
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(1f);
		ShipConsole.Show("tM3_C5");
		while (ShipConsole.IsVisible())
		{
			yield return new WaitForSeconds(0.3f);
		}
		StartCoroutine(TheEnd());
	}

	private IEnumerator CorvetteCheck()
	{
		// The hull reference is taken once; the ship itself is rechecked on each pass through
		// Unity's null comparison, which is true after destruction.
		Hull hull = ((ShipAI)rosynant.ship.GetComponent(typeof(ShipAI))).hull;
		while (protecting)
		{
			// Losing the ship fails the mission: the failure console is shown, then the return
			// scene loads without unlocking or saving, unlike TheEnd.
			if (rosynant.ship == null)
			{
				ShipConsole.Show("tM3_CFAIL");
				while (ShipConsole.IsVisible())
				{
					yield return new WaitForSeconds(0.3f);
				}
				FadeInOut.Out(1);
				yield return new WaitForSeconds(1f);
				UnityEngine.SceneManagement.SceneManager.LoadScene(LoadingLevel.levelBackFromMission);
				break;
			}
			// GetHPPercent is scaled by 100 and printed with one decimal, so 0.75 shows as
			// "75.0%".
			float percent = hull.GetHPPercent() * 100f;
			string text = Trl.GetFormat("tM3_2", percent.ToString("F1") + "%");
			if (addMessage.Length > 0)
			{
				text = text + "\n" + addMessage;
			}
			Message.Show(text);
			yield return new WaitForSeconds(1f);
		}
		// Reached once protecting is false; it removes the last readout.
		Message.Hide();
	}

	/// <summary>
	/// Unlocks the next mission and saves before fading, then loads the return scene after one
	/// second.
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
