/*
 * Holds one travel location: an id parsed from its object's name, its position, an optional
 * prefab, an availability flag, and a direction and distance to another location.
 */
using UnityEngine;

[System.Serializable]
public class Location {
	public int id;
	public Vector3 pos;
	public GameObject prefab;
	public bool available;
	[HideInInspector]
	public Vector3 dir;
	[HideInInspector]
	public float dist;
	
	public virtual void  Init(GameObject go) {
		pos = go.transform.position;
		// The name must contain an underscore followed by an integer, e.g. "Location_105" gives
		// 105. Otherwise Parse or the index throws.
		string[] split = go.name.Split( new char[] {'_'});
		id = int.Parse( split[1]);
		available = false;
	}
	public virtual void  CalculateDirTo(Location l) {
		if( this == l) {
			dir = new Vector3(0 , 0, 1);
			dist = 0;
		}
		else {
			// dir points from l toward this location.
			dir = (pos - l.pos).normalized;
			dist = (pos - l.pos).magnitude;
		}
	}
	public virtual bool  IsLongRange() {
		// Ids that are multiples of 100, such as 100 or 200, count as long range.
		return id % 100 == 0;
	}
	public virtual string  GetName() {
		return Trl.Get("tLocationName" + id);
	}
	
}
