/*
 * Reusable visual effect that hides itself on Awake, so Hidden reports true while the effect is
 * free. Show places it, restarts its audio and every particle system from zero, and hides it again
 * after lifeTime seconds. Show is an iterator, so called without StartCoroutine it runs none of
 * its body.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FX_Effect : MonoBehaviour {

	public eFXType type;
	public float lifeTime = 2;

	public ParticleSystem[] particle;

	private AudioSource audios;


	virtual public void Awake () {

		gameObject.SetActive(false);
		audios = (GetComponent(typeof(AudioSource)) as AudioSource);

	}
	

	virtual public bool Hidden () {
	
		return !gameObject.activeSelf;
	}



	virtual public IEnumerator Show (Vector3 pos) {
	
		transform.position = pos;

		// The object is activated before playing, because audio and particles on an inactive
		// object do not run.
		gameObject.SetActive(true);

		if(audios)
		{
			audios.time = 0;
			audios.Play();
		}

		for(var i = 0; i < particle.Length; i++ )
		{
			particle[i].time = 0;
			particle[i].Play();
		}

		yield return new WaitForSeconds(lifeTime);

		gameObject.SetActive(false);
	}
}
