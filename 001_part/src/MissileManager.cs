/*
 * Pools missiles in one flat array of 10 types by 16 slots, creating the array and a host
 * GameObject on the first Get. Each missile prefab's type selects its block of slots; for example,
 * type 2 uses slots 32 to 47.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MissileManager : MonoBehaviour {
	
	private int arraySize;
	
	[NonSerialized]
	private static MissileManager instance;
	
	public Missile[] data;
	

	public MissileManager () {
		arraySize = 16;
	}
	
	
	private Missile GetPrivate(GameObject mis){
		
		if( data == null ){
			int _numTypes = 10;
			data = new Missile[arraySize*_numTypes];
			for( int e = 0; e < data.Length; e++ ){
				data[e] = null;
			}
		}
		
		int type = (int)((Missile)mis.GetComponent(typeof(Missile))).type;
		if( type < 0 || type >= 10 ){
			Debug.LogError("Error wrong missile type: " + type);
			return null;
		}
		
		int idx = type * arraySize;
		
		for( int c = 0; c < arraySize; c++ ){
			
			Missile item = data[idx+c];
			
			// Slots fill in order, so the first empty slot means no later slot is in use. A new
			// missile gets its color through a MaterialPropertyBlock, which leaves the shared
			// material unchanged.
			if( item == null ){
				
				var missileObject = UnityEngine.Object.Instantiate(mis) as GameObject;
				item = (Missile) missileObject.GetComponent(typeof(Missile));
				
				MaterialPropertyBlock block = new MaterialPropertyBlock();
				block.SetColor("_Color", item.color);
				((Renderer) missileObject.GetComponent(typeof(Renderer))).SetPropertyBlock(block);
				
				data[idx+c] = item;
				
				return item;
			}
			
			if( item.Hidden() ){
				return item;
			}
		}
		
		// Returns null when all 16 slots of the type are in use.
		return null;
	}
	
	public static Missile Get(GameObject mis){
		
		if( !instance ){
			Init();
		}
		
		return instance.GetPrivate(mis);
	}
	
	public static void Init(){		
		var g = new GameObject();
		g.name = "Missile Manager";
		
		instance = (MissileManager) g.AddComponent(typeof(MissileManager));
	}
}
