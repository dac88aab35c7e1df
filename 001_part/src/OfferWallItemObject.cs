/*
 * Groups one offer row's objects: OfferWall_List reads child names from the prefab copy and points
 * each clone at its own children and offer.
 */
using UnityEngine;
using System;

[Serializable]
public class OfferWallItemObject {
	
	public GameObject group;
	
	public GameObject button;
	
	public GameObject icon;
	
	public TextMesh name;
	
	public TextMesh installInfo;
	
	public GameObject descriptionButton;
	
	public GameObject nextPos;
	
	[NonSerialized]
	[HideInInspector]
	public OfferWallItem offer;
	
}
