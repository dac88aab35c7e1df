/*
 * Restores an object's local position and rotation from the last time an object at the same
 * hierarchy path was destroyed. The static dictionary, keyed by paths such as Root/Child/Name,
 * outlives scene loads. Objects sharing a path share one entry, and the last one destroyed wins.
 * SavedPos is the stored position and rotation pair.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SavedPos{
	public Vector3 pos;
	public Quaternion rot;
	
	public SavedPos(){
		
	}
	
	public SavedPos(Vector3 _pos, Quaternion _rot){
		pos = _pos;
		rot = _rot;
	}
}

[System.Serializable]
public class SaveTransformBetweenScenes : MonoBehaviour {
	
	[NonSerialized]
	protected static Dictionary<string, SavedPos> savedPositions = new Dictionary<string, SavedPos>();
	
	public SaveTransformBetweenScenes () {}
	
	string GetFullName () {
		var result = gameObject.name;
        for (var probe = transform; probe.parent; probe = probe.parent) {
            result = probe.parent.gameObject.name + "/" + result;
        }
        return result;
	}
	
	public virtual void Start () {
		SavedPos saved = null ;
		if( savedPositions.TryGetValue( GetFullName(), out saved ) ) {
			transform.localPosition = saved.pos;
			transform.localRotation = saved.rot;
		}
	}
	
	public virtual void OnDestroy () {
		savedPositions[ GetFullName() ] = new SavedPos( transform.localPosition, transform.localRotation );
	}
	
	public virtual void Update () {
	}
}
