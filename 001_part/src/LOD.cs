/*
 * Switches between a high-detail group and a low-detail group of objects by the player's distance,
 * checking every half second. The low-detail group is hidden at start. A random first delay
 * spreads the checks of many instances over different frames.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LOD : MonoBehaviour {
	public float distance = 500;
	public GameObject[] hiRes;
	public GameObject[] loRes;
	private bool isHiResActive = true;
	public virtual void Start() {
		// Squared once so that comparisons with sqrMagnitude need no square root; 500 becomes
		// 250000.
		distance *= distance;
		foreach(GameObject go in loRes)
			if(go) go.SetActive( false);
		StartCoroutine(Idle());
		
	}
	public virtual IEnumerator Idle() {
		float dist;
		yield return new WaitForSeconds( Rnd.R(0.1f, 1.0f));
		while( true){
			
			dist = (Player.Pos() - transform.position).sqrMagnitude;
			
			// When the distance equals the threshold exactly, neither branch runs and the current
			// group stays active.
			if( !isHiResActive && dist < distance) {
				
				foreach(GameObject go in hiRes)
					if(go) go.SetActive( true);
				
				foreach(GameObject go in loRes)
					if(go) go.SetActive( false);
				
				isHiResActive = true;	
			}
			else if( isHiResActive && dist > distance) {
				foreach(GameObject go in loRes)
					if(go) go.SetActive( true);
				
				foreach(GameObject go in hiRes)
					if(go) go.SetActive( false);
				
				isHiResActive = false;		
				
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
}
