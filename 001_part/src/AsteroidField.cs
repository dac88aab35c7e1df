/*
 * At Awake, fills a box with num asteroids. The box is this object's position with its localScale
 * as the extents. Each asteroid gets an integer size between minScale and maxScale, which picks
 * its prefab. It is then stretched on y and z, turned at random, and placed under this object's
 * parent if there is one.
 */
using System;
using UnityEngine;

[Serializable]
public class AsteroidField : MonoBehaviour
{
	public int num;

	public int minScale;

	public int maxScale;

	public AsteroidField()
	{
		num = 50;
		minScale = 10;
		maxScale = 50;
	}

	public virtual void Awake()
	{
		// The field's own mesh only marks out the volume, so it is hidden.
		GetComponent<Renderer>().enabled = false;
		// Some indices repeat the same resource, which weights the cycles below toward those
		// prefabs.
		GameObject[] prefabs = new GameObject[11]
		{
			Resources.Load("Asteroids/Asteroid_1") as GameObject,
			Resources.Load("Asteroids/Asteroid_3") as GameObject,
			Resources.Load("Asteroids/Asteroid_4") as GameObject,
			Resources.Load("Asteroids/Asteroid_5") as GameObject,
			Resources.Load("Asteroids/Asteroid_7") as GameObject,
			Resources.Load("Asteroids/Asteroid_8") as GameObject,
			Resources.Load("Asteroids/Asteroid_2") as GameObject,
			Resources.Load("Asteroids/Asteroid_2") as GameObject,
			Resources.Load("Asteroids/Asteroid_6") as GameObject,
			Resources.Load("Asteroids/Asteroid_6") as GameObject,
			Resources.Load("Asteroids/Asteroid_2") as GameObject
		};
		// Lets index 0 be used only once: for the first asteroid whose size is above 30.
		bool firstLarge = true;
		for (int i = 0; i < num; i++)
		{
			int size = Rnd.R(minScale, maxScale);
			int prefabIndex;
			if (size > 30 && firstLarge)
			{
				firstLarge = false;
				prefabIndex = 0;
			}
			else if (size > 15)
			{
				// Sizes above 15 cycle through indices 1 to 5 by loop counter. For example, i = 7
				// gives 1 + 2 = 3.
				prefabIndex = 1 + i % 5;
			}
			else
			{
				// Sizes of 15 or less cycle through indices 6 to 9. For example, i = 7 gives 6 + 3
				// = 9.
				prefabIndex = 6 + i % 4;
			}
			// The offset on each axis is a random factor times half the local scale on that axis.
			// The field's rotation is ignored.
			Vector3 position = transform.position + new Vector3(Rnd.R(-1f, 1f) * transform.localScale.x / 2f, Rnd.R(-1f, 1f) * transform.localScale.y / 2f, Rnd.R(-1f, 1f) * transform.localScale.z / 2f);
			GameObject asteroid = UnityEngine.Object.Instantiate(prefabs[prefabIndex], position, Quaternion.identity);
			float y = size * Rnd.R(0.8f, 1.2f);
			float z = size * Rnd.R(0.7f, 1.3f);
			// x keeps the exact size, while y and z are multiplied by separate factors, so the
			// shapes vary.
			asteroid.transform.localScale = new Vector3(size, y, z);
			asteroid.transform.Rotate(Rnd.R(0f, 360f), Rnd.R(0f, 360f), Rnd.R(0f, 360f));
			// With no parent, the asteroids stay at the scene root. They are never children of the
			// field itself.
			if (transform.parent)
			{
				asteroid.transform.parent = transform.parent;
			}
		}
	}

	public virtual void Main()
	{
	}
}
