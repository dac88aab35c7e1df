/*
 * Spins the object continuously about its local X, Y and Z axes, in degrees per second set by the
 * speed fields, which default to 2, 20 and 2.
 */
using UnityEngine;


[System.Serializable]
public class MainMenuRotate : MonoBehaviour
{
	public float speedX;
	public float speedY;
	public float speedZ;
	
	//////////////////////
	public MainMenuRotate()
	{
		speedX = 2;
		speedY = 20;
		speedZ = 2;
	}
	
	//////////////////////
	public virtual void  Start()
	{
	}
	
	//////////////////////
	public virtual void  Update()
	{ 
		transform.Rotate(Vector3.right * speedX * Time.deltaTime);
		transform.Rotate(Vector3.up * speedY * Time.deltaTime);
		transform.Rotate(Vector3.forward * speedZ * Time.deltaTime);
	}
}
