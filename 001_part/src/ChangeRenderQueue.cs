/*
 * In Awake, shifts the renderer's material render queue by deltaChange; reading material gives
 * this renderer its own material instance.
 */
using System;
using UnityEngine;

[Serializable]
public class ChangeRenderQueue : MonoBehaviour
{
	public int deltaChange;

	public ChangeRenderQueue()
	{
	}

	public virtual void Awake()
	{
		Material material = ((Renderer)GetComponent(typeof(Renderer))).material;
		material.renderQueue = material.renderQueue + deltaChange;
	}

	public virtual void Main()
	{
	}
}
