/*
 * Drop spawns prefab when Rnd.R(1.0f) falls below chance. The copy is placed 40 units along the
 * object's negative up axis and gets the same parent and rotation.
 */
using UnityEngine;

[System.Serializable]
public class DropPrefab : MonoBehaviour {

	public float chance = 1;

	public GameObject prefab;
	
	virtual public void Awake () {

	}
	
	virtual public void Drop()
	{
		float random = Rnd.R(1.0f);

		if(random < chance)
		{
			var go = Instantiate(prefab, transform.position - transform.up * 40, transform.rotation) as GameObject;
			go.transform.parent = transform.parent;
		}
	}
}
