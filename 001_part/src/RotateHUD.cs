/*
 * Spins around axis at a speed redrawn between speedMin and speedMax every period seconds by a
 * looping coroutine; speed is stored as an int, so fractions are dropped.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class RotateHUD : MonoBehaviour
{
	public float speedMin=200;
	public float speedMax=200;
	public float period=5;
	public Vector3 axis = Vector3.up;
	private int speed;
	
	public void Start () {
		StartCoroutine( ChangeSpeed() );
	}

	public IEnumerator ChangeSpeed()
	{
		while(true)
		{
			speed = (int)Rnd.R( speedMin, speedMax ); 
			yield return new WaitForSeconds(period);
		}
	}
	public void Update () 
	{
		transform.Rotate( axis, Time.deltaTime*speed );
	}
}
