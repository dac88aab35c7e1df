/*
 * Holds the reactor count and a roll rate. Roll spins the ship about its local z axis each frame,
 * and each lost reactor cuts ShipEngine speed.
 */
using UnityEngine;

[System.Serializable]
public class ShipInstruments : MonoBehaviour
{
	public int reactors = 1;
	public float roll = 0.0f;
	private ShipEngine engine;
	
	private float currentReactors = 0;
	
	public void Awake()
	{
		this.engine = (ShipEngine)this.GetComponent(typeof(ShipEngine));
		currentReactors = reactors;

	}
	public int GetTotalReactors()
	{
		return reactors;
	}
	public float GetReactors()
	{
		return currentReactors;
	}
	public void Update()
	{
		if (roll != 0)
		{
			this.transform.Rotate (0,0,roll*Time.deltaTime);
		}
	}
	
	public void StabilizerDown(float x)
	{
		// The first call rolls 4 in the sign of x, and later calls add 3 in the roll's own
		// direction: 4, 7, 10, 13, then capped at 15.
		if (roll == 0) roll = 4*Mathf.Sign(x);
		else roll += 3*Mathf.Sign(roll);
		roll = Mathf.Clamp(roll,-15.0f,15.0f);
	}
	
	public void ReactorDown()
	{
		this.currentReactors -= 1;
		// The scaling compounds: with 2 reactors, the first loss halves speed, and the object is
		// destroyed once fewer than 1 remains.
		this.engine.speed = this.engine.speed * (currentReactors/reactors);
		
		if (this.currentReactors < 1) Destroy(this.gameObject);
	}
}
