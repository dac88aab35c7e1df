/*
 * Collects the direct children of this object, in sibling order, as path nodes during Awake;
 * calling CalculatePath again rebuilds the array.
 */
using UnityEngine;

[System.Serializable]
public class ShipPath : MonoBehaviour {
	private Transform[] _pathNodes;
	
	public Transform[] pathNodes
	{
		get
		{
			return this._pathNodes;
		}
	}
	public void Awake()
	{
		CalculatePath();
	}
	public void Start(){}
	public void CalculatePath()
	{
		this._pathNodes = new Transform[this.transform.childCount];
		for (var i=0; i<this.transform.childCount; ++i)
		{
			_pathNodes[i] = this.transform.GetChild(i).transform;
		}
	}
}
