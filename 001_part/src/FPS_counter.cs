/*
 * Shows in its TextMesh the number of frames counted once more than a second has passed. Time is
 * reset to zero rather than reduced by one, so each interval runs slightly past a second.
 */
using UnityEngine;

[System.Serializable]
public class FPS_counter : MonoBehaviour {

	private TextMesh tm;

	private int frame;
	private float time;

	virtual public void Awake () {
	
		tm = GetComponent(typeof(TextMesh)) as TextMesh;

	}
	

	virtual public void Update () {
		time += Time.deltaTime;
		frame++;

		if(time > 1)
		{
			tm.text = string.Empty + frame;
			time = 0;
			frame = 0;
		}
	}
}
