/*
 * In Awake, loads prefabs Cargo_1 through Cargo_<cargoTotal> from Resources and records each
 * prefab's mesh bounds size. Static accessors read these through the last instance to run Awake.
 * The accessors take zero-based indices, so callers pass the cargo type minus one.
 */
using System;
using UnityEngine;

[Serializable]
public class CargoManager : MonoBehaviour
{
	public int cargoTotal;

	private GameObject[] cargoPrefabs;
	private Vector3[] sizeByType;
	[NonSerialized]
	private static CargoManager instance;
	[NonSerialized]
	public static float tractorOffset = 16f;
	[NonSerialized]
	public static float tractorColliderOffset = 25f;

	public CargoManager()
	{
		cargoTotal = 5;
	}

	public virtual void Awake()
	{
		CargoManager.instance = this;
		cargoPrefabs = new GameObject[cargoTotal];
		sizeByType = new Vector3[cargoTotal];
		int i = 1;
		while (i <= cargoTotal)
		{
			cargoPrefabs[i - 1] = Resources.Load("Ships/Transporter/Cargo_" + i) as GameObject;
			sizeByType[i - 1] = ((MeshFilter)cargoPrefabs[i - 1].GetComponent(typeof(MeshFilter))).sharedMesh.bounds.size;
			i++;
		}
	}

	public static Vector3 GetCargoSize(int idx)
	{
		return instance.sizeByType[idx];
	}

	public static GameObject GetCargoPrefab(int idx)
	{
		return instance.cargoPrefabs[idx];
	}

	public static int TotalCargos()
	{
		return instance.cargoTotal;
	}

	public virtual void Main()
	{
	}
}
