/*
 * Marks an object as friend or enemy. When party changes at runtime, the object and all its
 * children, inactive ones included, move to layer 12 for friend and 9 otherwise. GetParty walks up
 * through the parents to the nearest Party and returns null if none is found.
 */
using UnityEngine;

[System.Serializable]
public class Party : MonoBehaviour
{
	public eParty party = eParty.enemy;
	private eParty lastParty;
	
	public virtual void  Awake ()
	{
		// Recording the starting value means the value set in the scene causes no layer change;
		// only later changes do.
		lastParty = party;
	}
	
	public virtual void  Update ()
	{
		if ((lastParty != party)) {
			lastParty = party;
			if ((party == eParty.friend)) {
				SetLayerRecursively (gameObject, 12);
			} else {
				SetLayerRecursively (gameObject, 9);
			}
		}
	}
	
	
	public static Party GetParty (Transform t)
	{
		Transform startT = t;
		while (t) {
			Party p = (Party) t.GetComponent (typeof(Party));
			if (p) {
				return p;
			}
			t = t.parent;
		}
		Debug.LogError (" Nie ma party na obiekcie " + startT.gameObject.name, startT.gameObject);
		return null;
	}
	
	private void  SetLayerRecursively (GameObject go, int layerNumber)
	{
		foreach (Transform trans in go.GetComponentsInChildren(typeof(Transform), true)) {
			trans.gameObject.layer = layerNumber;
		}
	}

}
