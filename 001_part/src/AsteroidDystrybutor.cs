using System;
using Boo.Lang.Runtime;
using UnityScript;
using UnityScript.Lang;
using Boo.Lang;
using UnityEngine;
using UnityEngine.SceneManagement;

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

	private Transform[] go;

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
		go = new Transform[num];
		Transform[] array = go;
		int i = 0;
		int length = array.Length;
		while (i < length)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(prefab, transform.position, transform.rotation);
			array[i] = gameObject.transform;
			array[i].parent = transform;
			float num = Rnd.R(1f);
			// Scales the elevation spread by distance: at minRadius the factor is 1, at maxRadius
			// 3500/5000 = 0.7, so far asteroids sit flatter.
			float num2 = minRadius / ((maxRadius - minRadius) * num + minRadius);
			array[i].Rotate(UnityEngine.Random.Range(-heightDeg / 2, heightDeg / 2) * num2, Rnd.R(360f), Rnd.R(360f));
			// Moves along the rotated forward, giving a random point in a spherical shell between
			// minRadius and maxRadius.
			array[i].position += array[i].forward * Rnd.R(minRadius, maxRadius);
			float num3 = Rnd.R(minScale, maxScale);
			array[i].localScale = new Vector3(num3, num3, num3);
			i++;
		}
	}

	public virtual void Main()
	{
	}
}
