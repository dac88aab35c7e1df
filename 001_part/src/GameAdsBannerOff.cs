/*
 * Has only empty Start, OnEnable and OnDisable hooks, so adding it changes no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class GameAdsBannerOff : MonoBehaviour
{
	public GameAdsBannerOff()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void OnEnable()
	{
	}

	public virtual void OnDisable()
	{
	}

	public virtual void Main()
	{
	}
}
