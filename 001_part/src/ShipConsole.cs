/*
 * Shows translated dialog text on a single console object, one page of at most maxLines lines at a
 * time, and ends it with Close, Next or a Yes/No answer. Show and ShowYesNo reach the console
 * through the static instance that Awake sets, so Awake must run before either is called.
 * SetTextInternal translates and wraps the text, then ShowLines pages through it. Lines starting
 * with '#' name the speaker, pick a head texture and may start a voice clip, and Update watches
 * for that clip to end so it can turn the page. While the console is open, music volume is scaled
 * to 0.3 and Voice.toggleVoice is set; closing restores both.
 */
using System;
using UnityEngine;

[Serializable]
public class ShipConsole : MonoBehaviour
{
	public Material picture;

	public GameObject bkg;

	public Transform buttonsPivot;

	public GameObject buttonClose;

	public GameObject[] buttonNext;

	public GameObject buttonYes;

	public GameObject buttonNo;

	/// <summary>
	/// Index of the buttonNext entry in use; each page hides that entry and moves to the next one,
	/// wrapping around.
	/// </summary>
	private int nextIndex;

	public TextMesh text;

	public TextMesh textName;

	[NonSerialized]
	public static ShipConsole instance;

	/// <summary>
	/// Set by ShowYesNo and cleared by Show; it decides whether the last page offers Yes/No or
	/// Close.
	/// </summary>
	[NonSerialized]
	private static bool question;

	/// <summary>
	/// Answer of the last Yes/No dialog; only CloseYes and CloseNo write it, so it stays readable
	/// after the console hides.
	/// </summary>
	[NonSerialized]
	public static bool yes;

	public int maxLines = 10;

	private string[] lines;

	private int lineToShow;

	private AudioSource audios;

	/// <summary>
	/// Untranslated dialog key, trimmed of trailing spaces and carriage returns, used to build
	/// voice clip paths.
	/// </summary>
	private string dialogID = string.Empty;

	/// <summary>
	/// Counts the voice clips found in the current dialog; it supplies the two-digit clip number in
	/// the path.
	/// </summary>
	private int clipNum;

	private bool playingVO;

	[NonSerialized]
	private static bool voAutoPlay = true;

	public virtual void Awake()
	{
		// instance must be set first, because CloseConsole goes through it.
		instance = this;
		audios = (AudioSource)GetComponent(typeof(AudioSource));
		CloseConsole();
	}

	public virtual void CloseConsoleNow()
	{
		if (instance.gameObject.activeSelf)
		{
			MUI_Sound.Play(2);
		}
		Voice.toggleVoice = false;
		MusicManager.volumeMul = 1f;
		gameObject.SetActive(false);
	}

	public static void CloseConsole()
	{
		instance.CloseConsoleNow();
	}

	public static void Show(string s)
	{
		question = false;
		MusicManager.volumeMul = 0.3f;
		Voice.toggleVoice = true;
		instance.gameObject.SetActive(true);
		instance.SetTextInternal(s);
		MUI_Sound.Play(1);
	}

	public static void ShowYesNo(string s)
	{
		question = true;
		Voice.toggleVoice = true;
		MusicManager.volumeMul = 0.3f;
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

	public static void SetVOAuto(bool val)
	{
		voAutoPlay = val;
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
		clipNum = 0;
		char[] trimChars = new char[2] { ' ', '\r' };
		dialogID = t.TrimEnd(trimChars);
		t = Trl.Get(t);
		text.text = t;
		// The text object has no parent and an identity rotation while its BreakNow handler runs,
		// so the console's transform does not affect it; the edited text is then read back and
		// split into lines.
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
		if (!Player.VR && Player.lookBehind)
		{
			Player.gameObj.SendMessage("LookForward");
		}
	}

	private void ShowName(string t)
	{
		char[] trimChars = new char[2] { ' ', '\r' };
		string speakerKey = t.Replace('#', 't');
		speakerKey = speakerKey.TrimEnd(trimChars);
		textName.text = Trl.Get(speakerKey);
		Texture texture = Resources.Load("Heads/" + speakerKey) as Texture;
		if (texture == null)
		{
			texture = Resources.Load("Heads/DEFAULT") as Texture;
		}
		picture.SetTexture("_MainTex", texture);
	}

	private void ShowLines()
	{
		playingVO = false;
		string shown = string.Empty;
		// A line starting with '#' is a speaker line. It is not displayed, but it sets the name
		// and head and may play voice.
		if (lines[lineToShow].Length > 0 && lines[lineToShow][0] == '#')
		{
			ShowName(lines[lineToShow]);
			char[] trimChars = new char[2] { ' ', '\r' };
			lines[lineToShow] = lines[lineToShow].TrimEnd(trimChars);
			// Voice is skipped when the source volume is 0.05 or less.
			if (!(audios.volume <= 0.05f))
			{
				// Example: dialogID "intro", clipNum 3 and line "#Pilot" give
				// "_VO/intro_03_#Pilot"; clipNum advances only when a clip is found.
				string clipIndex = ((clipNum >= 10) ? clipNum.ToString() : ("0" + clipNum));
				string path = "_VO/" + dialogID + "_" + clipIndex + "_" + lines[lineToShow];
				AudioClip audioClip = Resources.Load(path) as AudioClip;
				if (audioClip != null)
				{
					audios.clip = audioClip;
					audios.Play();
					playingVO = true;
					clipNum++;
				}
			}
			lineToShow++;
		}
		bool beforeSpeakerLine = true;
		int lineIndex = lineToShow;
		// Collects up to maxLines display lines, stopping early at the next speaker line.
		while (lineIndex < lines.Length && beforeSpeakerLine && lineIndex < lineToShow + maxLines)
		{
			if (lines[lineIndex].Length > 0 && lines[lineIndex][0] == '#')
			{
				beforeSpeakerLine = false;
				// Chosen so that the += maxLines below leaves lineToShow on that speaker line,
				// which then starts the next page. For example, a page from 5 with maxLines 10 and
				// '#' at 8 gives -2, then 8.
				lineToShow = lineIndex - maxLines;
			}
			else
			{
				if (lineIndex != lineToShow)
				{
					shown += "\n";
				}
				shown += lines[lineIndex];
			}
			lineIndex++;
		}
		lineToShow += maxLines;
		text.text = shown;
		Transform parent = text.transform.parent;
		Quaternion rotation = text.transform.rotation;
		text.transform.parent = null;
		text.transform.rotation = Quaternion.identity;
		// Height is read with no parent and no rotation, so it is the text's own extent.
		float y = ((Renderer)text.GetComponent(typeof(Renderer))).bounds.size.y;
		text.transform.rotation = rotation;
		text.transform.parent = parent;
		float margin = 0.45f;
		// The background covers the text height plus 0.45 and is centred half that height below
		// the text origin; the buttons pivot sits just under it.
		float bkgHeight = y + margin;
		bkg.transform.localScale = new Vector3(bkg.transform.localScale.x, bkgHeight, bkg.transform.localScale.z);
		Vector3 localPosition = bkg.transform.localPosition;
		localPosition.y = text.transform.localPosition.y - y / 2f - margin / 5f;
		bkg.transform.localPosition = localPosition;
		Vector3 pivotPosition = buttonsPivot.localPosition;
		pivotPosition.y = text.transform.localPosition.y - y - margin / 2.2f;
		buttonsPivot.localPosition = pivotPosition;
		bkg.SendMessage("Calculate");
		buttonNext[nextIndex].SetActive(false);
		nextIndex = (nextIndex + 1) % buttonNext.Length;
		// Next is offered while lines are left; the last page ends the dialog with Close or Yes/No.
		if (lineToShow < lines.Length)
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

	public virtual void Update()
	{
		// When autoplay is on and a voice clip has ended, the page turns or the console closes; a
		// Yes/No page waits for an answer.
		if (voAutoPlay && playingVO && !audios.isPlaying)
		{
			playingVO = false;
			if (buttonNext[nextIndex].activeSelf)
			{
				Next();
			}
			else if (buttonClose.activeSelf)
			{
				CloseConsoleNow();
			}
		}
	}

	public virtual void CloseYes()
	{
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
		// Closes once lineToShow has moved past the last line.
		if (lineToShow < lines.Length)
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
