/*
 * Pools particle effects by effect type so that repeated requests reuse hidden instances instead
 * of instantiating new ones. The static Get overloads create the manager object on first use
 * through Init and then hand off to GetPrivate. GetPrivate reads the type from the prefab's
 * FX_Effect component and scans that type's block of the shared data array. An empty slot gets a
 * fresh clone, which is scaled and, when a nonzero box is given, fitted to that box; an existing
 * clone is reused once Hidden is true.
 */
using UnityEngine;
using System;

public class FX_Manager : MonoBehaviour {
	/// <summary>
	/// Slots per effect type. Together with types this makes a flat array of 16*8 = 128 entries,
	/// and type t owns indices t*16 through t*16+15.
	/// </summary>
	int arraySize = 16;
	int types = 8;
	[NonSerialized] private static FX_Manager instance;

	public FX_Effect[] data;
	
//	----------------------------------------------------------------------------------------------
	private FX_Effect GetPrivate (GameObject prefab, Vector3 pos, Vector3 scale, Vector3 bounds){
		//if a missing prefab reference is suspected
		if (!prefab){
			Debug.LogError("FX_Manager - request for null");
			return null;
		}		
		//check if array exists
		if (data == null) {
			// The array is allocated on the first request, so every slot starts null and gets a
			// clone the first time the scan reaches it.
			data = new FX_Effect[arraySize*types];
		}

		//Calculate which range to use for the array
		int index = (int)((FX_Effect)prefab.GetComponent( typeof(FX_Effect) )).type;
		// The type value must be in 0..7, or the offset would run past the end of the array.
		if (index < 0 || index>=types){ Debug.LogError("Error wrong FX type: "+index); return null; }

		//calculate offset in array
		int offset = index*arraySize;
		
		//Search a free effect in data[type*arraySize]
		for (int i=0; i<arraySize; i++) {
			
			FX_Effect f = data[offset+i];
			//make new instance
			if (f==null) {
				GameObject clone = Instantiate(prefab) as GameObject;
				clone.transform.localScale = scale;

				//If a surface is given calculate burursts
				if (bounds.sqrMagnitude > 0){
					ParticleSystem ps = clone.GetComponent( typeof(ParticleSystem)) as ParticleSystem;
					ParticleSystem.ShapeModule sm = ps.shape;
					sm.box = bounds;

					// Box size picks the particle count. A box of (60,60,0) has magnitude about 85
					// and gets one particle; 150 gets two, with bursts at 0 and 0.3 s; 200 or more
					// gets four bursts.
					if (bounds.magnitude < 100) {
						ps.maxParticles = 1;
					}else{
						if (bounds.magnitude < 200) {
							ps.maxParticles = 2;
							//Burst
							ParticleSystem.EmissionModule em = ps.emission;
							em.enabled = true;
							ParticleSystem.Burst[] bursts =  {new ParticleSystem.Burst(0, 1, 1), new ParticleSystem.Burst(0.3f, 1, 1) };
							em.SetBursts(bursts);
						}else{
							ps.maxParticles = 4;
							//Burst
							ParticleSystem.EmissionModule em = ps.emission;
							em.enabled = true;
							ParticleSystem.Burst[] bursts =  {
								new ParticleSystem.Burst(0, 1, 1), 
								new ParticleSystem.Burst(0.3f, 1, 1),
								new ParticleSystem.Burst(0.6f, 1, 1), 
								new ParticleSystem.Burst(0.8f, 1, 1) };
							em.SetBursts(bursts);
						}
					}
					ps.Play();
				}

				f = clone.GetComponent(typeof(FX_Effect)) as FX_Effect;
				data[offset+i] = f;
				StartCoroutine(f.Show(pos));

				return f;
			}

			//find free effect
			if ( f.Hidden()){
				StartCoroutine(f.Show(pos));
				return f;
			}
		}
		
		// Reached when all 16 slots of this type hold effects that are still showing, and the
		// caller then gets null.
		return null;
	}
		
//	----------------------------------------------------------------------------------------------
	public static FX_Effect Get(GameObject prefab, Vector3 pos){
		// The first call builds the manager, so callers need no scene setup.
		if (!instance) FX_Manager.Init();
		return instance.GetPrivate(prefab, pos, new Vector3(1,1,1), new Vector3(0,0,0));
	}
	
	public static FX_Effect Get(GameObject prefab, Vector3 pos, Vector3 scale){
		if (!instance) FX_Manager.Init();
		return instance.GetPrivate(prefab, pos, scale, new Vector3(0,0,0));
	}

	public static FX_Effect Get(GameObject prefab, Vector3 pos, Vector3 scale, Vector3 bounds){
		if (!instance) FX_Manager.Init();
		return instance.GetPrivate(prefab, pos, scale, bounds);
	}

//	----------------------------------------------------------------------------------------------
	public static void Init(){
		var sceneObject = new GameObject();
		sceneObject.name = "FX Manager";
		sceneObject.AddComponent(typeof(FX_Manager));
		instance = sceneObject.GetComponent(typeof(FX_Manager)) as FX_Manager;
	}

}
