/*
 * Coroutine that shows the charge effect for 4 s, fires cannon at the target while the cannon
 * component is disabled, then after 1 s hides the effect and re-enables the cannon.
 */
using UnityEngine;

[System.Serializable]
public class PlasmaCannon : MonoBehaviour
{
	public GameObject chargeEffect;
	public Cannon cannon;
	
	public virtual System.Collections.IEnumerator  Shoot (GameObject target)
	{
		chargeEffect.SetActive (true);
		yield return new WaitForSeconds (4f);
		
		cannon.enabled = false;
		cannon.pTarget = target;
		cannon.Shoot (target);
		yield return new WaitForSeconds (1f);
		
		chargeEffect.SetActive (false);
		cannon.enabled = true;
	}

}
