/*
 * Builds the scrollable list of offer rows from OfferWall's current offers, cloning a prefab row
 * once per unrewarded offer and stacking the clones by the prefab's spacing. Rows are rebuilt on
 * every enable and after an install or a reward. Each row's button and description button receive
 * its index through MUI_SetParam, and the click handlers take that index. Icons without a texture
 * start a download through OfferWall, and Update turns their renderers on once the texture
 * arrives. If a refresh leaves no rows, it clicks the back button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class OfferWall_List : MonoBehaviour {
	
	public OfferWallItemObject itemPrefab;

	public GameObject descriptionGroup;
	
	public TextMesh descriptionText;

	public GameObject anchorItems;

	public GameObject anchorCenter;

	public GameObject buttonBack;
	
	/// <summary>
	/// The order matches the indexes sent to the row buttons.
	/// </summary>
	protected List<OfferWallItemObject> itemsObjects = new List<OfferWallItemObject>();
	
	protected Vector3 posAnchorStart = Vector3.zero;
	 
	protected Vector3 posAnchorLocalStart = Vector3.zero;

	protected bool anchorInitialized;

	protected bool resetScrollPos;



	public virtual void Start()
	{
		// The prefab row itself stays hidden; only its clones are shown.
		itemPrefab.group.SetActive(false);
		itemPrefab.nextPos.SetActive(false);

		if (descriptionGroup)
		{
			descriptionGroup.SetActive(false);
		}
	}

	
	
	public virtual void OnEnable()
	{
		anchorItems.SetActive(true);
		if (descriptionGroup)
			descriptionGroup.SetActive(false);
		// Makes the next fill scroll back to the start instead of only clamping.
		resetScrollPos = true;
		FillOfferItems();
	}
	
	
		
	public virtual void OnDisable()
	{
		// Clones are destroyed so the next OnEnable builds them fresh.
		for (int n = 0; n < itemsObjects.Count; n++)
		{
			GameObject.Destroy(itemsObjects[n].group);
		}
		itemsObjects.Clear();
	}
	
	

	public virtual void DestroyAllItems()
	{
		for (int n = 0; n < itemsObjects.Count; n++)
		{
			GameObject.Destroy(itemsObjects[n].group);
		}
		itemsObjects.Clear();
	}

	
	
	public virtual void Update()
	{
		CheckDownloadedTextures();
	}

	
	
	/// <summary>
	/// dif is the row's offset from the nextPos marker, with z dropped, and the anchor moves back
	/// by half of it. With the row at y 0 and the marker at y -2, dif is (0,2,0) and the anchor
	/// moves by (0,-1,0). The local start is recorded after the shift.
	/// </summary>
	public virtual void InitAnchorItems()
	{
		Vector3 dif = new Vector3();
		dif = itemPrefab.group.transform.position - itemPrefab.nextPos.transform.position;
		dif.z = 0;
		
		posAnchorStart = anchorItems.transform.position;
		anchorItems.transform.position -= dif / 2f;
		anchorInitialized = true;
		
		posAnchorLocalStart = anchorItems.transform.localPosition;
	}

	
	
	public virtual void FillOfferItems()
	{
		int n;
		Vector3 nextPos = new Vector3();
		Vector3 dif = new Vector3();
		GameObject child;
		OfferWallItemObject itemObj;


		// The half-step shift is applied only once.
		if (!anchorInitialized)
		{
			InitAnchorItems();
		}
		
		for (n = 0; n < itemsObjects.Count; n++)
		{
			GameObject.Destroy(itemsObjects[n].group);
		}
		itemsObjects.Clear();

		//change scale factor to default so that position placement of items can be applied
		anchorItems.transform.localScale = new Vector3(1, 1, 1);	
						
		// The first clone sits at the prefab's position and each next one moves by -dif. With dif
		// (0,2,0), rows land at y 0, -2 and -4.
		nextPos = itemPrefab.group.transform.position;
		dif = itemPrefab.group.transform.position - itemPrefab.nextPos.transform.position;
		dif.z = 0;
		
		if (!OfferWall.instance)
		{
			Debug.LogError("no OfferWall.instance");
			return;
		}
		
		OfferWallItem[] offers = OfferWall.instance.GetOfferItems();
		for (n = 0; n < offers.Length; n++)
		{
			// skip offer - it is already rewarded
			if (offers[n].rewarded)
				continue;
			
			itemObj = new OfferWallItemObject();
			itemsObjects.Add(itemObj);
			itemObj.offer = offers[n];
			
			itemObj.group = GameObject.Instantiate(itemPrefab.group, nextPos, itemPrefab.group.transform.rotation);
			nextPos -= dif;
			
			itemObj.group.SetActive(true);
			// Assigning transform.parent keeps the clone's world position.
			itemObj.group.transform.parent = anchorItems.transform; 
	
			// Children are found by the prefab children's names, so a clone's children must keep
			// those names.
			itemObj.button = itemObj.group.transform.Find(itemPrefab.button.gameObject.name).gameObject;
			itemObj.icon = itemObj.group.transform.Find(itemPrefab.icon.gameObject.name).gameObject;
			
			child = itemObj.group.transform.Find(itemPrefab.name.gameObject.name).gameObject;
			itemObj.name = child.GetComponent(typeof(TextMesh)) as TextMesh;
			
			child = itemObj.group.transform.Find(itemPrefab.installInfo.gameObject.name).gameObject;
			itemObj.installInfo = child.GetComponent(typeof(TextMesh)) as TextMesh;
			
			itemObj.descriptionButton = itemObj.group.transform.Find(itemPrefab.descriptionButton.gameObject.name).gameObject;

			// The index is the row's place in itemsObjects, not in offers, because rewarded offers
			// are skipped.
			UpdateItem(itemObj, itemsObjects.Count - 1);
		}
		
		nextPos += dif;
						
		
		//use changed anchror position for recalculate scale and scroll values or the placement & size of scroll bar will be broken
		//for changing scale factor after initialization, actual size should be calculated right after it.
		anchorItems.SendMessage("UpdateScale");
		
		MUI_Scroll scroll = anchorItems.GetComponent(typeof(MUI_Scroll)) as MUI_Scroll;
		
		//let scroll know about current (center anchor) position!
		scroll.ResetOrgPos(posAnchorLocalStart);
		
		// The scroll is recalculated only when there is more than one row.
		if (itemsObjects.Count > 1)		
			scroll.Recalculate();
		
		// The first fill after an enable resets the scroll. Later refreshes only clamp it, so the
		// position stays in range.
		if (resetScrollPos)
		{
			resetScrollPos = false;
			scroll.ResetScroll();
		}
		else
		{
			scroll.Clamp();
		}
				
		if (descriptionGroup)
		{
			descriptionGroup.SetActive(false);
		}
	}

	
	
	/// <summary>
	/// The reward or install wording depends on whether the app is installed, and both show the
	/// gold amount. Without a texture the icon renderer is hidden and a download starts, unless an
	/// earlier one failed.
	/// </summary>
	public virtual void UpdateItem(OfferWallItemObject item, int idx)
	{
		item.name.text = item.offer.name;
	
		if (item.offer.installed)
			item.installInfo.text = Trl.GetFormat("tOfferWallInfoGetReward", item.offer.goldReward.ToString());
		else
			item.installInfo.text = Trl.GetFormat("tOfferWallInfoInstall", item.offer.goldReward.ToString());
		
		string messageBase = null;
		if (item.offer.installed)
			messageBase = "tOfferWallButtonGetReward";
		else
			messageBase = "tOfferWallButtonInstall";
		TextMesh tm = null;
		tm = (TextMesh)item.button.GetComponentInChildren(typeof(TextMesh));
		if (tm)
			tm.text = Trl.Get(messageBase);

		item.button.SendMessage("MUI_SetParam", idx, SendMessageOptions.DontRequireReceiver);
		item.descriptionButton.SendMessage("MUI_SetParam", idx, SendMessageOptions.DontRequireReceiver);
		
		if (item.offer.iconTexture)
			item.icon.GetComponent<Renderer>().material.mainTexture = item.offer.iconTexture;
		else 
		{
			item.icon.GetComponent<Renderer>().enabled = false;
			if (OfferWall.instance && !item.offer.iconTextureDownloadFailed) 
				StartCoroutine(OfferWall.instance.DownloadIconTexture(item.offer));
		}
	}
	
	
	
	// processing downloads in main thread means reducing performance at the price of convenience of using www class
	protected virtual void CheckDownloadedTextures()
	{
		for (int n = 0; n < itemsObjects.Count; n++)
		{
			// A hidden renderer with a texture now present means the download finished after the
			// fill. Icons whose download failed stay hidden.
			if (!itemsObjects[n].icon.GetComponent<Renderer>().enabled && itemsObjects[n].offer.iconTexture)
			{
				itemsObjects[n].icon.GetComponent<Renderer>().material.mainTexture = itemsObjects[n].offer.iconTexture;
				itemsObjects[n].icon.GetComponent<Renderer>().enabled = true;
			}
		}
	}

	
	
	public virtual void OnClickShowDescription(int idx)
	{
		// An index outside the current rows is ignored, as is a list with no description group.
		if (idx < 0 || idx >= itemsObjects.Count)
		{
			return;
		}
        
		OfferWallItemObject item = itemsObjects[idx];
		if (item == null)
		{
			return;
		}

		if (!descriptionGroup)
			return;
		
		descriptionText.text = item.offer.description;
    	descriptionGroup.SetActive(true);

		// Tells any listener on the text object that the text changed; no receiver is required.
		descriptionText.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
		
		{
			// Moves the description panel to the clicked row's height and keeps its x and z.
			float y  = item.group.transform.position.y;        
	        Vector3 pos = descriptionGroup.transform.position;
			pos.y =  y;
			descriptionGroup.transform.position = pos;
		}
	}

	
	
	public virtual void OnClickCloseDescription()
	{
		if (descriptionGroup && descriptionGroup.activeSelf)
	    	descriptionGroup.SetActive(false);
	}
	
	
	
	public virtual void OnClickInstall(int idx)
	{
		if (idx < 0 || idx >= itemsObjects.Count)
		{
			return;
		}
		
		OfferWallItemObject item = itemsObjects[idx];
		if (item == null)
		{
			return;
		}
		
		// already installed -> give reward and refresh offers
		if (item.offer.installed)
		{
			if (OfferWall.instance)
			{
				OfferWall.instance.GiveAppReward(item.offer);
				RefreshItems();
			}
		}
		// application is not installed yet -> install and refresh offer(s) after return
		else 
		{
			if (OfferWall.instance)
			{
				// set callback to update offer info after answer from check is received
				Boo.Lang.ICallable callback = new CallableAction(RefreshItems);
	
				StartCoroutine(OfferWall.instance.InstallApp(item.offer, callback));
			}
		}
	}
	
	
	
	public virtual void RefreshItems()
	{
		FillOfferItems();
		
		// With no rows left, it sends a Click to the back button.
		if (itemsObjects.Count == 0)
			buttonBack.SendMessage("Click");
	}



	/// <summary>
	/// Wraps an Action as an ICallable and ignores any arguments.
	/// </summary>
	private class CallableAction : Boo.Lang.ICallable
	{
		private Action action;

		public CallableAction(Action action)
		{
			this.action = action;
		}

		public object Call(object[] args)
		{
			action();
			return null;
		}
	}
	
}
