/*
 * Each time the object is enabled, waits waitTime seconds and then plays its AudioSource; zero or
 * less plays at once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TimedAudioPlay : MonoBehaviour 
{
	public float waitTime = 1;
	
	private AudioSource _audio;

public virtual void  Awake (){
	_audio = this.GetComponent<AudioSource>();
}

public virtual void OnEnable() {
    StartCoroutine(PlayTimed(waitTime));
}

public virtual IEnumerator PlayTimed(float wait) {
	if ( wait > 0 ) yield return new WaitForSeconds(wait);
    _audio.Play();
}

public virtual void  Main () {}
}
