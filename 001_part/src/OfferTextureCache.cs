/*
 * Holds an icon file name together with the texture loaded for it.
 */
using System;
using UnityEngine;

[Serializable]
public class OfferTextureCache
{
	public string iconFile;
	public Texture iconTexture;

	public OfferTextureCache(string file, Texture texture)
	{
		iconFile = string.Empty;
		iconFile = file;
		iconTexture = texture;
	}
}
