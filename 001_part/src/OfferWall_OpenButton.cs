/*
 * Copies OfferWall's open-button flag onto a button each frame; the button is hidden at start and
 * whenever no OfferWall instance exists.
 */
using UnityEngine;
using System;

[Serializable]
public class OfferWall_OpenButton : MonoBehaviour {
	
	public GameObject button;



	public virtual void Start()
	{
		button.SetActive(false);
	}
	
	
	
	public virtual void Update()
	{
		bool visible = false;
		
		if (OfferWall.instance != null && OfferWall.instance.IsOpenButtonVisible())
			visible = true;
			
		if (visible != button.activeSelf)
			button.SetActive(visible);
	}
	
}
