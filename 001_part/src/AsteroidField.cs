using System;
using Boo.Lang.Runtime;
using UnityScript;
using UnityScript.Lang;
using Boo.Lang;
using UnityEngine;
using UnityEngine.SceneManagement;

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
		// The box renderer only marks the field volume in the editor and is hidden at runtime.
		GetComponent<Renderer>().enabled = false;
		GameObject[] array = new GameObject[11]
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
		// Only the first asteroid larger than 30 uses prefab index 0; the later big ones share the
		// mid-size prefabs.
		bool flag = true;
		for (int i = 0; i < num; i++)
		{
			int num2 = Rnd.R(minScale, maxScale);
			int num3;
			if (num2 > 30 && flag)
			{
				flag = false;
				num3 = 0;
			}
			else if (num2 > 15)
			{
				// Cycles indices 1 to 5 for mid sizes, 16 to 30 or later large ones.
				num3 = 1 + i % 5;
			}
			else
			{
				// Cycles indices 6 to 9 for small sizes of 15 or less.
				num3 = 6 + i % 4;
			}
			// Random point inside the box given by this object's scale, centred on its position.
			Vector3 position = transform.position + new Vector3(Rnd.R(-1f, 1f) * transform.localScale.x / 2f, Rnd.R(-1f, 1f) * transform.localScale.y / 2f, Rnd.R(-1f, 1f) * transform.localScale.z / 2f);
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(array[num3], position, Quaternion.identity);
			float x = (float)num2 * Rnd.R(0.8f, 1.2f);
			float z = (float)num2 * Rnd.R(0.7f, 1.3f);
			// X keeps the base size; Y varies by ±20% and Z by ±30% so asteroids are not uniform.
			gameObject.transform.localScale = new Vector3(num2, x, z);
			gameObject.transform.Rotate(Rnd.R(0f, 360f), Rnd.R(0f, 360f), Rnd.R(0f, 360f));
			if ((bool)transform.parent)
			{
				gameObject.transform.parent = transform.parent;
			}
		}
	}

	public virtual void Main()
	{
	}
}
