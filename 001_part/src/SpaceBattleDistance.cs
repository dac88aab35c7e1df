/*
 * Measures the distance between two objects for the distance condition. If either end carries a
 * Spawner, that end is replaced by the Spawner's ship. GetDistance returns -1 when either end is
 * missing.
 */
using UnityEngine;

[System.Serializable]
public class SpaceBattleDistance : MonoBehaviour
{
	public GameObject fromObject;
	public GameObject toObject;

	public virtual void Start()
	{
		Spawner s1 = (Spawner) fromObject.GetComponent(typeof(Spawner));
		if (s1 != null) fromObject = s1.ship;
		Spawner s2 = (Spawner) toObject.GetComponent(typeof(Spawner));
		if (s2 != null) toObject = s2.ship;
	}

	public virtual float GetDistance()
	{
		if (fromObject == null || toObject == null) return -1;
		return (fromObject.transform.position - toObject.transform.position).magnitude;
	}

	public virtual void Main()
	{
	}
}
