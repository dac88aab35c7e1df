/*
 * Registers the object with Radar and, until it is hooked, keeps an optional marker (its first
 * child) placed 25 units from the main camera toward the object and facing along that line.
 * markerVisible can be set from outside; Update notices when it differs from lastDisplayMarker and
 * runs the displayMarker setter to show or hide the marker. OnHook and the N key destroy the
 * marker.
 */
using System;
using UnityEngine;

[Serializable]
public class Collectible : MonoBehaviour
{
	public CollectibleType type;
	public bool hooked;

	private Transform quad;
	private bool _displayMarker;
	private bool lastDisplayMarker;
	public bool markerVisible;

	public Collectible()
	{
		type = CollectibleType.None;
		_displayMarker = true;
		markerVisible = true;
	}

	public virtual bool displayMarker
	{
		get
		{
			return _displayMarker;
		}
		set
		{
			_displayMarker = value;
			if (value && quad)
			{
				quad.gameObject.SetActive(true);
			}
			else if (!value && quad)
			{
				quad.gameObject.SetActive(false);
			}
			lastDisplayMarker = value;
			markerVisible = lastDisplayMarker;
		}
	}

	public virtual void Awake()
	{
		if (transform.childCount > 0)
		{
			quad = transform.GetChild(0);
		}
		lastDisplayMarker = markerVisible;
	}

	public virtual void Start()
	{
		displayMarker = markerVisible;
		Radar.Add(gameObject, 0, eParty.all);
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.N) && quad)
		{
			UnityEngine.Object.Destroy(quad.gameObject);
		}
		if (!hooked && quad)
		{
			Vector3 fromCamera = transform.position - Camera.main.transform.position;
			quad.position = Camera.main.transform.position + fromCamera.normalized * 25f;
			quad.rotation = Quaternion.LookRotation(fromCamera);
		}
		if (markerVisible != lastDisplayMarker)
		{
			displayMarker = markerVisible;
		}
	}

	public virtual void OnHook()
	{
		hooked = true;
		if (quad)
		{
			UnityEngine.Object.Destroy(quad.gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
