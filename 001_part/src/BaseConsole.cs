/*
 * A console panel reached through a static instance. Awake registers the newest component and
 * hides it at once. Show activates it with text passed through Trl.Get, and every close also
 * undocks the player.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseConsole : MonoBehaviour
{
	public GameObject buttonClose;

	public TextMesh text;

	[NonSerialized]
	public static BaseConsole instance;

	public BaseConsole()
	{
	}

	public virtual void Awake()
	{
		instance = this;
		// Closing here also calls Player.Undock at load time.
		CloseConsole();
	}

	public virtual void CloseConsoleNow()
	{
		gameObject.SetActive(false);
		Player.Undock();
	}

	public static void CloseConsole()
	{
		// Before Awake, or after the object is destroyed, the static calls do nothing.
		if (instance)
		{
			instance.CloseConsoleNow();
		}
	}

	public static void Show(string s)
	{
		if (instance)
		{
			instance.gameObject.SetActive(true);
			instance.SetTextInternal(s);
		}
	}

	public static bool IsVisible()
	{
		return instance && instance.gameObject.activeSelf;
	}

	private void SetTextInternal(string t)
	{
		buttonClose.SetActive(false);
		t = Trl.Get(t);
		text.text = t;
		buttonClose.SetActive(true);
	}

	public virtual void Main()
	{
	}
}
