/*
 * Eases the object between distance above and below its start point. One sweep takes
 * distance/speed seconds, for example 2 s for distance 2 and speed 1.
 */
using System;
using UnityEngine;

[Serializable]
public class SlideUpDown : MonoBehaviour {
	public float speed = 1;	
	public float distance = 1;
	
	private Vector3 slideFrom;
	private Vector3 slideTo;
	
	void Start() {
		slideFrom = transform.position + Vector3.up * distance;
		slideTo = transform.position - Vector3.up * distance;
	}
	
	void Update () {
		transform.position = Vector3.Lerp( slideFrom, slideTo, Mathf.SmoothStep( 0, 1, Mathf.PingPong( (Time.time * speed)/distance, 1 ) ) );
	}
}
