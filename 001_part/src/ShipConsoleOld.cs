/*
 * Pages translated dialog text through a single static instance, showing up to maxLines lines per
 * page and ending with a Close button or a Yes/No pair. Awake sets the instance and hides it, so
 * Show and ShowYesNo depend on Awake having run. Unlike ShipConsole, it has no speaker lines,
 * voice, background sizing or music ducking.
 */
using System;
using UnityEngine;

[Serializable]
public class ShipConsoleOld : MonoBehaviour
{
	public GameObject buttonClose;

	public GameObject[] buttonNext;

	public GameObject buttonYes;

	public GameObject buttonNo;

	private int nextIndex;

	public TextMesh text;

	[NonSerialized]
	public static ShipConsoleOld instance;

	[NonSerialized]
	private static bool question;

	[NonSerialized]
	public static bool yes;

	public int maxLines = 10;

	private string[] lines;

	private int lineToShow;

	public virtual void Awake()
	{
		instance = this;
		CloseConsole();
	}

	public virtual void CloseConsoleNow()
	{
		if (instance.gameObject.activeSelf)
		{
			MUI_Sound.Play(2);
		}
		gameObject.SetActive(false);
	}

	public static void CloseConsole()
	{
		instance.CloseConsoleNow();
	}

	public static void Show(string s)
	{
		question = false;
		instance.gameObject.SetActive(true);
		instance.SetTextInternal(s);
		MUI_Sound.Play(1);
	}

	public static void ShowYesNo(string s)
	{
		question = true;
		instance.gameObject.SetActive(true);
		instance.SetTextInternal(s);
		MUI_Sound.Play(1);
	}

	public static bool IsVisible()
	{
		bool result;
		// Unity's bool test on instance also treats a destroyed object as missing.
		if (instance)
		{
			result = instance.gameObject.activeSelf;
		}
		else
		{
			result = false;
		}
		return result;
	}

	private void SetTextInternal(string t)
	{
		buttonClose.SetActive(false);
		buttonYes.SetActive(false);
		buttonNo.SetActive(false);
		for (int i = 0; i < buttonNext.Length; i++)
		{
			buttonNext[i].SetActive(false);
		}
		t = Trl.Get(t);
		text.text = t;
		// The BreakNow handler runs while the text has no parent and an identity rotation; its
		// edited text is read back and split into lines.
		Transform parent = text.transform.parent;
		text.transform.parent = null;
		Quaternion rotation = text.transform.rotation;
		text.transform.rotation = Quaternion.identity;
		text.gameObject.SendMessage("BreakNow");
		text.transform.rotation = rotation;
		text.transform.parent = parent;
		t = text.text;
		lines = t.Split('\n');
		lineToShow = 0;
		ShowLines();
	}

	private void ShowLines()
	{
		string shown = string.Empty;
		// Joins lines lineToShow through lineToShow + maxLines - 1 with newlines.
		for (int i = lineToShow; i < lines.Length && i < lineToShow + maxLines; i++)
		{
			if (i != lineToShow)
			{
				shown += "\n";
			}
			shown += lines[i];
		}
		lineToShow += maxLines;
		text.text = shown;
		buttonNext[nextIndex].SetActive(false);
		nextIndex = (nextIndex + 1) % buttonNext.Length;
		if (lineToShow < lines.Length - 1)
		{
			buttonNext[nextIndex].SetActive(true);
		}
		else if (question)
		{
			buttonYes.SetActive(true);
			buttonNo.SetActive(true);
		}
		else
		{
			buttonClose.SetActive(true);
		}
	}

	public virtual void CloseYes()
	{
		// The static field keeps the answer readable after the console hides.
		yes = true;
		CloseConsoleNow();
	}

	public virtual void CloseNo()
	{
		yes = false;
		CloseConsoleNow();
	}

	public virtual void Next()
	{
		// Uses the same test as ShowLines, so Next closes the console when no Next button would be
		// offered.
		if (lineToShow < lines.Length - 1)
		{
			ShowLines();
		}
		else
		{
			CloseConsoleNow();
		}
	}

	public virtual void Main()
	{
	}
}
