/*
 * Faces the object named Player each LateUpdate, after movement; Start offsets the texture by half
 * of two Rnd.R values.
 */
using UnityEngine;

[System.Serializable]
public class Billboard : MonoBehaviour {
	private GameObject player;
	private GameObject camera;

	public void Start () {
		player = GameObject.Find("Player");
		GetComponent<Renderer>().material.mainTextureOffset = 0.5f * new Vector2(Rnd.R(0,2), Rnd.R(0,2)); 
	}

	public void LateUpdate () {
		gameObject.transform.LookAt (player.transform.position);
	}
}
