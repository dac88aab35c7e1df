/*
 * Picks the renderer's material from the object's x scale one frame after start, using thresholds:
 * below 8 uses mat[0], 8 to 16 mat[1], 16 to 28 mat[2], 28 to 40 mat[3], and 40 or more mat[4].
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class MaterialFromScale : MonoBehaviour {
	
	public Material[] mat;
	
	public MaterialFromScale () {}
	
	public virtual IEnumerator Start () {
		yield return null;
		var scale = transform.localScale.x;
		if ((scale < 8)) {
			GetComponent<Renderer>().material = mat[0];
		}
		else {
			if ((scale < 16)) {
				GetComponent<Renderer>().material = mat[1];
			}
			else {
				if ((scale < 28)) {
					GetComponent<Renderer>().material = mat[2];
				}
				else {
					if ((scale < 40)) {
						GetComponent<Renderer>().material = mat[3];
					}
					else {
						GetComponent<Renderer>().material = mat[4];
					}
				}
			}
		}
	}
}
