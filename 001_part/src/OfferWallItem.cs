/*
 * Holds one offer-wall entry: identifiers, install link, display text, icon, gold reward, and
 * flags for the install check, install and reward state. Its strings start empty rather than null.
 */
using System;
using UnityEngine;

[Serializable]
public class OfferWallItem
{
	public string id;
	public string bundleID;
	public string installLink;
	public string name;
	public string description;
	public string iconFile;
	public int goldReward;
	public bool installedCheckReceived;
	public bool installed;
	public bool rewarded;
	public Texture iconTexture;
	public bool iconTextureDownloadFailed;

	public OfferWallItem()
	{
		id = string.Empty;
		bundleID = string.Empty;
		installLink = string.Empty;
		name = string.Empty;
		description = string.Empty;
		iconFile = string.Empty;
	}
}
