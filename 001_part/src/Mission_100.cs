/*
 * Sets up a short scene: the player is docked and held at the start transform with zero speed.
 * After one second, a ship's engine starts and the ship is handed to the location portal, which is
 * aimed at location[0]. As with the other missions, only an instance whose name carries the clone
 * suffix runs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mission_100 : MonoBehaviour
{
	public int[] location;
	public Transform start;

	public GameObject loc1;

	public ShipEngine shipEngine;
	public GameObject shipJumpOut;
	public GameObject transporter;
	public GameObject transporter2;

	public CargoHolder firstCargo;
	public CargoHolder secondCargo;

	void Awake()
	{
		if (gameObject.name.Contains("(Clone)"))
		{
			LocationsManager.startLocation = location[0];
			loc1.SetActive(true);
		}
		else
			Destroy(this.gameObject);
	}

	void Start()
	{
		Player.Dock();
		StartCoroutine(Flow());
	}

	public virtual IEnumerator Flow()
	{
		yield return null;
		MusicManager.Exploration();

		Navigation.Disable();
		Navigation.AddLocations(location);

		Player.SetSpeed(0);
		Player.SetPos(start.position);
		Player.SetRotation(start.rotation);

		Portal portal = LocationsManager.GetPortal();
		// The portal is pointed at the first location before the ship enters it one second later.
		portal.location = location[0];

		yield return new WaitForSeconds(1);
		shipEngine.EngineOn();
		portal.ShipIn(shipEngine.gameObject);

	}

}
