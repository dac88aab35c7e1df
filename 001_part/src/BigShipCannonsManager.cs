/*
 * Replaces each child named cannonPos with a copy of mainCannon under the same parent, keeps
 * mainCannon as the last entry, then every half second switches all cannons on or off as the
 * player crosses viewDistance.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BigShipCannonsManager : MonoBehaviour {
	public GameObject mainCannon;

	private Transform[] cannonPos;
	public float viewDistance = 1500.0F;

	private GameObject[] cannon;


	public void Awake () {
		// Squared once so checks compare against SqrMagnitude without a square root; 1500 becomes
		// 2,250,000.
		viewDistance *= viewDistance;
		if(!mainCannon) {
			Debug.LogError("Main cannon missing!");
			return;
		}

		cannonPos = new Transform[transform.childCount];
		int n = 0;
		foreach(Transform t in transform) {
			if(t.name == "cannonPos") {
				cannonPos[n] = t;
				n++;
			}
		}

		cannon = new GameObject[n+1];	//+1 because last one always is mainCannon

		for(int i = 0; i < cannon.Length-1; i++) {
			Transform t = cannonPos[i];
			GameObject go = Instantiate(mainCannon, t.position, t.rotation) as GameObject;
			go.transform.parent = t.transform.parent;
			Destroy(t.gameObject);
			cannon[i] = go;
		}
		cannon[cannon.Length-1] = mainCannon;

		StartCoroutine(CheckVisibility());
	}

	public IEnumerator CheckVisibility () {
		// Starts true as the cannons begin active, so the first change comes when the player is
		// out of range.
		bool visible = true;

		while(true) {
			yield return new WaitForSeconds(0.5f);

			bool inRange;
			if(Vector3.SqrMagnitude(Player.Pos() - transform.position) < viewDistance) inRange = true;
			else inRange = false;


			if(visible != inRange) {
				visible = inRange;
				foreach(GameObject cannonOne in cannon) if(cannonOne) cannonOne.SetActive(visible);
			}
		}
	}
}
