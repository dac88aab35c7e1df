/*
 * At Start, spawns num copies of prefab as children of this object and scatters them in a band
 * around its position. Each copy is turned by a random pitch, yaw and roll and then pushed out
 * along its own forward axis, so the pitch sets its height above or below the band.
 */
using System;
using UnityEngine;

[Serializable]
public class AsteroidDystrybutor : MonoBehaviour
{
	public float heightDeg;

	public int num;

	public float minRadius;

	public float maxRadius;

	public float minScale;

	public float maxScale;

	public GameObject prefab;

	private Transform[] asteroids;

	public AsteroidDystrybutor()
	{
		heightDeg = 30f;
		num = 200;
		minRadius = 3500f;
		maxRadius = 5000f;
		minScale = 100f;
		maxScale = 100f;
	}

	public virtual void Start()
	{
		asteroids = new Transform[num];
		int i = 0;
		int length = asteroids.Length;
		while (i < length)
		{
			GameObject asteroid = UnityEngine.Object.Instantiate(prefab, transform.position, transform.rotation);
			asteroids[i] = asteroid.transform;
			asteroids[i].parent = transform;
			float distanceFraction = Rnd.R(1f);
			// Shrinks the pitch range as the value grows. If distanceFraction is 0, the divisor
			// equals minRadius and the factor is 1. If it is 1, the factor is 3500 / 5000 = 0.7,
			// using the defaults.
			float elevationScale = minRadius / ((maxRadius - minRadius) * distanceFraction + minRadius);
			// The pitch stays within ±heightDeg/2 times elevationScale. With the defaults that is
			// ±15° at most, and ±10.5° when the factor is 0.7.
			asteroids[i].Rotate(UnityEngine.Random.Range(-heightDeg / 2, heightDeg / 2) * elevationScale, Rnd.R(360f), Rnd.R(360f));
			// Must follow the Rotate call, because the offset goes along the forward axis that the
			// rotation has just set.
			asteroids[i].position += asteroids[i].forward * Rnd.R(minRadius, maxRadius);
			float scale = Rnd.R(minScale, maxScale);
			asteroids[i].localScale = new Vector3(scale, scale, scale);
			i++;
		}
	}

	public virtual void Main()
	{
	}
}
