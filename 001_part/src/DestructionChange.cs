/*
 * Drop swaps this object for its wrecked version. It clones destructedPrefab with the same parent,
 * position and rotation. If expl is set, it spawns that effect sized by the first child mesh's
 * bounds extents. The original is then deactivated rather than destroyed.
 */
using UnityEngine;


[System.Serializable]
public class DestructionChange : MonoBehaviour {

	public GameObject destructedPrefab;
	public GameObject expl;
	
	virtual public void Start () {
	
	}
	
	virtual public void Drop()
	{
		var go = Instantiate(destructedPrefab, transform.position, Quaternion.identity) as GameObject;

		go.transform.parent = transform.parent;
		go.transform.rotation = transform.rotation;
		go.transform.position = transform.position;

		if(expl)
		{

			var bounds = (go.GetComponentInChildren(typeof(MeshFilter)) as MeshFilter).mesh.bounds;
		
			FX_Manager.Get(expl, transform.position, new Vector3(1,1,1), bounds.extents);
		}

		gameObject.SetActive(false);
	}
}
