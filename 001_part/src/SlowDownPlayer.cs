/*
 * Each frame, while the object named Player is within 100 units, sends it SetSpeed with 5.
 */
using System;
using UnityEngine;

[Serializable]
public class SlowDownPlayer : MonoBehaviour {
	public GameObject pPlayer;

	void Start() {
		pPlayer = GameObject.Find("Player");
	}
	
	void Update () {	
		if( Vector3.SqrMagnitude( pPlayer.transform.position-transform.position ) < 10000 ) // 100m
			pPlayer.SendMessage ("SetSpeed", 5.0f );
	}
}
