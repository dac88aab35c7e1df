/*
 * Hides a set of objects while the player is farther than a distance and shows them again when
 * nearer, checking every half second after a one-second start delay.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LODFade: MonoBehaviour {
	public float distance = 500;
	public GameObject[] objectToHide;
	public bool hidden;
	public virtual void Start() {
		// Squared to match sqrMagnitude below, e.g. 500 becomes 250000.
		distance *= distance;
		StartCoroutine(Idle());
		
	}
	public virtual IEnumerator Idle() {
		yield return new WaitForSeconds( 1);
		while( true){
			float dist = (Player.Pos() - transform.position).sqrMagnitude;
			
			// `hidden` starts false, so the objects are only hidden once the player is found to be
			// beyond the distance.
			if( hidden && dist < distance) {
				
				foreach(GameObject go in objectToHide)
					if(go) go.SetActive( true);
				hidden = false;						
			}
			else if( !hidden && dist > distance) {
				
				foreach(GameObject go in objectToHide)
					if(go) go.SetActive( false);
				
				hidden = true;				
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
}
