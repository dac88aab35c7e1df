/*
 * Breaks an object apart by messaging each direct child to take explosionForce and explode. The
 * children break either all in one frame or one after another, and the waits between them shrink.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class DestructionManager : MonoBehaviour {

	public bool instantExplosion;
	public float explosionForce = 5000.0f;
	public bool singleExplEffect;
	public GameObject explPrefab;

	public Vector3 explSize;
	public bool debugExplodeNow;



	virtual public void Start () {

	}
	

	virtual public void Update () {
	
		if(debugExplodeNow)
		{
			// An inspector toggle runs the explosion from the world origin once.
			StartCoroutine(ExplodeAtPoint(Vector3.zero));
			debugExplodeNow = false;
		}
	}


	virtual public IEnumerator ExplodeAtPoint(Vector3 point)
	{

		float wtime = 1f, delta = 0.2f;

		for(var i = 0; i < transform.childCount; i++)
		{

			transform.GetChild(i).SendMessage("SetForce", explosionForce, SendMessageOptions.DontRequireReceiver);
			// In single-effect mode each child only flies apart, and one shared effect is spawned
			// after the loop.
			if(!singleExplEffect)transform.GetChild(i).SendMessage("Explosion", point, SendMessageOptions.DontRequireReceiver); else
			transform.GetChild(i).SendMessage("JustExplosion", point, SendMessageOptions.DontRequireReceiver);

			if(!instantExplosion)
			{
				yield return new WaitForSeconds(wtime);
				// The wait starts at 1 second and shrinks by 0.2 per child while it stays above
				// 0.2, giving 1, 0.8, 0.6 and so on.
				if(wtime > delta)wtime -= delta;
			}
		}


		if(singleExplEffect && explPrefab)
		{
			FX_Manager.Get(explPrefab, transform.position, new Vector3(1,1,1), explSize);
		}


	}
}
