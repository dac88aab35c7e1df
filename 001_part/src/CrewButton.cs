/*
 * Static Show and Hide act on the most recently awakened instance, which hides itself in Awake.
 */
using UnityEngine;
using System;

[Serializable]
public class CrewButton : MonoBehaviour
{
	[NonSerialized]
	private static CrewButton instance;



	public virtual void Awake()
	{
		instance = this;
		Hide();
	}
	
	

	public static void Hide()
	{
		instance.gameObject.SetActive(false);
	}
	
	

	public static void Show()
	{
		instance.gameObject.SetActive(true);
	}
	
}
