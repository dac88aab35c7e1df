/*
 * Keeps a fixed pool of 30 debris pieces around the player. Awake scatters them at coordinates
 * between -20 and 20. Each frame, Update checks one piece in turn. A piece outside a 100-unit
 * sphere centred 50 units ahead of the player is moved into a 50-unit cube centred 100 units
 * ahead, so debris keeps appearing in front.
 */
using UnityEngine;

[System.Serializable]
public class DebrisManager : MonoBehaviour {

	private int debrisNum = 30;
	private int debrisIndex;

	private GameObject[] debris;
	private GameObject player;

	private float range = 100;

	virtual public void Awake () {

		GameObject go = Resources.Load("Debris") as GameObject;

		debris = new GameObject[debrisNum];

		int size = 20;

		for(int i = 0; i < debrisNum; i++)
		{
			Vector3 pos = new Vector3(Rnd.R(-size, size), Rnd.R(-size, size), Rnd.R(-size, size));

			debris[i] = Instantiate(go, pos, Quaternion.identity) as GameObject;

			float scale = Rnd.R(0.2f, 0.6f);

			debris[i].transform.localScale = new Vector3(scale, scale, 1);

		}
		
	}

	virtual public void Start () {

		// The player is found by name, and until it exists Update does nothing.
		player = GameObject.Find("shipPivot");

	}
	

	virtual public void Update () {

		if(player)
		{
			var piece = debris[debrisIndex];

			// Only one piece is checked per frame, so a full sweep of the pool takes 30 frames.
			debrisIndex = (debrisIndex + 1) % debrisNum;


			// Squared distances are compared so that no square root is needed.
			if(Vector3.SqrMagnitude(player.transform.position + player.transform.forward * range / 2 - piece.transform.position) <= range * range)
			{
				return;
			}

			float size = range/4;

			piece.transform.position = player.transform.position + player.transform.forward * range + new Vector3(Rnd.R(-size, size), Rnd.R(-size, size), Rnd.R(-size, size));

		}

	}
}
