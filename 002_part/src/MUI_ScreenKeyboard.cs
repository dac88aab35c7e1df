/*
 * An on-screen keyboard that edits a copy of another input field's text and writes it back when
 * closed. Show activates it, copies the target's text and password flag into its own inputText,
 * and hides a given screen. Key buttons call OnKeyPressed by name, which either switches layout or
 * sends a character to inputText. Key labels are found once by child name in Initialize, run from
 * Start or OnEnable, and FillTextKeys rewrites them whenever shift or symbol mode changes.
 * CloseKeyboard copies the trimmed text back, CancelKeyboard only deactivates, and OnDisable
 * restores the hidden screen and windows in both cases.
 */
using UnityEngine;

public class MUI_ScreenKeyboard : MonoBehaviour
{
	public TextMesh inputLabel;
	public MUI_InputText inputText;
	public GameObject[] hideShowWindows;

	protected MUI_InputText fillInput;
	protected GameObject hideScreen;

	protected bool shiftMode;
	/// <summary>
	/// 0 is the letter layout, where shiftMode chooses the case; 1 uses sym1Keys and 2 uses
	/// sym2Keys, and shiftMode is ignored in both.
	/// </summary>
	protected int symMode;
	protected TextMesh[] textKeys;
	protected TextMesh textSHIFT;
	protected GameObject iconSHIFT;
	protected TextMesh textSYMBOLS;

	protected bool initialized;
	protected bool errorMissingButtons = true;

	/// <summary>
	/// The four tables run in parallel: index i is the same button in each, and that button is
	/// named after its baseKeys character. All four must keep the same length and order, e.g. index
	/// 0 gives 'q', 'Q', '1', '#'. A ' ' in sym2Keys marks an unused button.
	/// </summary>
	static protected char[] baseKeys = new char[]{'q','w','e','r','t','y','u','i','o','p','a','s','d','f','g','h','j','k','l','z','x','c','v','b','n','m','@',' ','.'};
	static protected char[] shiftKeys = new char[]{'Q','W','E','R','T','Y','U','I','O','P','A','S','D','F','G','H','J','K','L','Z','X','C','V','B','N','M','@',' ','.'};
	static protected char[] sym1Keys = new char[]{'1','2','3','4','5','6','7','8','9','0','_','&','%','=','+','-','*','(',')','!','?','\'','"',':',';',',','@',' ','.'};
	static protected char[] sym2Keys = new char[]{'#','/','\\','[',']','{','}','<','>','|','$','~','^','`',' ',' ',' ',' ',' ',' ',' ',' ',' ',' ',' ',' ','@',' ','.'};


	public virtual void Awake()
	{
	}

	public virtual void Destroy()
	{
	}

	protected void Initialize()
	{
		if(initialized)
			return;
		// The flag is set first, so whichever of Start or OnEnable runs second does nothing.
		initialized = true;
		
		InitTextKeys();
		FillTextKeys();

		if(inputText != null)
			inputText.SetIsInputOfScreenKeyboard(this);
		else
			Debug.LogError("inputText missing");
	}

	public virtual void Start()
	{
		Initialize();
	}
	
	public void Show(MUI_InputText _fillInput, string label, GameObject _hideScreen)
	{
		this.gameObject.SetActive(true);

		fillInput = _fillInput;
		hideScreen = _hideScreen;

		if(_fillInput != null)
		{
			inputText.passwordInput = _fillInput.passwordInput;
			inputText.text = _fillInput.text;
		}
		else
		{
			inputText.passwordInput = false;
			inputText.text = string.Empty;
		}

		if(inputLabel != null)
			inputLabel.text = label;

		inputText.SetKeyboardInputActive(true);

		if(hideScreen != null)
			hideScreen.SetActive(false);

	}
	
	public void CancelKeyboard()
	{
		if(this.gameObject.activeSelf)
			this.gameObject.SetActive(false);
	}
	
	public virtual void CloseKeyboard()
	{
		if(hideScreen != null)
			hideScreen.SetActive(true);
		
		if(fillInput != null)
			fillInput.text = TrimEndLineCharacters(inputText.text);
		
		if(this.gameObject.activeSelf)
			this.gameObject.SetActive(false);
	}

	public virtual void OnEnable()
	{
		Initialize();

		// These windows stay hidden while the keyboard is up, and OnDisable shows them again.
		foreach(GameObject go in hideShowWindows)
			go.SetActive(false);
		
		shiftMode = false;
		symMode = 0;

		if(textKeys != null && textKeys.Length > 0)
			FillTextKeys();
	}

	public virtual void OnDisable()
	{
		inputText.SetKeyboardInputActive(false);

		if(hideScreen != null)
			hideScreen.SetActive(true);

		foreach(GameObject go in hideShowWindows)
			go.SetActive(true);
	}

	public virtual void OnInputEnter()
	{
		OnKeyPressed("ENTER");
	}

	public void OnKeyPressed(string skey)
	{
		if(skey == "SHIFT")
		{
			// In the symbol layouts SHIFT flips between pages 1 and 2 instead of changing case.
			if(symMode == 0)
				shiftMode = !shiftMode;
			else if(symMode == 1)
				symMode = 2;
			else
				symMode = 1;
			FillTextKeys();
		}
		else if(skey == "SYMBOLS")
		{
			// From either symbol page this returns to letters, and shiftMode keeps the case that
			// was active before.
			if(symMode == 0)
				symMode = 1;
			else
				symMode = 0;
			FillTextKeys();
		}
		else if(skey == "BACKSPACE")
		{
			// Character 8 is the backspace control code, which inputText interprets.
			inputText.AddScreenKeyboardInput((char)8);
		}
		else if(skey == "ENTER")
		{
			CloseKeyboard();
		}
		else
		{
			// Only the first character of the name is matched, and only against baseKeys, so a
			// button resolves to the same index in every mode.
			int i = FindKeyIndex(skey);
			if(i < 0)
			{
				Debug.LogError("Unknown key");
				return;
			}
			
			char newKey = GetCurrentKey(i);
			// This drops the blank slots of sym2Keys but still lets the real space through. For
			// example, index 14 on page 2 gives ' ' while baseKeys[14] is 'g', so nothing is
			// typed.
			if(newKey == ' ' && baseKeys[i] != ' ')
				return;
			
			inputText.AddScreenKeyboardInput(newKey);
		}
	}
	
	
	
	/// <summary>
	/// This is a depth-first search over descendants that returns the first match in child order
	/// and never tests parent itself.
	/// </summary>
	protected GameObject FindObject(Transform parent, string name)
	{
		foreach(Transform tr in parent)
		{
			if(tr.name == name)
				return tr.gameObject;
			
			GameObject go = FindObject(tr, name);
			if(go != null)
				return go;
		}
		return null;
	}
	
	protected int FindKeyIndex(string skey)
	{
		if(skey.Length < 1)
			return -1;
		
		char key = skey[0];
		for(int i=0; i<baseKeys.Length; i++)
		{
			if(baseKeys[i] == key) return i;
		}
		return -1;
	}
	
	protected void InitTextKeys()
	{
		textKeys = new TextMesh[baseKeys.Length];
		for(int i=0; i<baseKeys.Length; i++)
		{
			// A missing button leaves a null slot, and FillTextKeys skips it.
			GameObject go = FindObject(transform, baseKeys[i].ToString());
			if(!go)
			{
				if(errorMissingButtons)
					Debug.LogError("Can't find key button for key "+baseKeys[i].ToString());
				continue;
			}
			
			TextMesh[] texts = go.GetComponentsInChildren<TextMesh>(true);
			if(texts.Length > 0)
				textKeys[i] = texts[0];
		}
		
		GameObject goShift = FindObject(transform, "SHIFT");
		if(goShift)
		{
			// A child with a TextMesh becomes the label and any other child becomes the icon; if
			// there are several of a kind, the last one wins.
			foreach(Transform tr in goShift.transform)
			{
				if(tr.gameObject.GetComponent<TextMesh>())
					textSHIFT = tr.gameObject.GetComponent<TextMesh>();
				else
					iconSHIFT = tr.gameObject;
			}
		}
		else
		{
			if(errorMissingButtons)
				Debug.LogError("Can't find key button for key SHIFT");
		}
		
		GameObject goSymbol = FindObject(transform, "SYMBOLS");
		if(goSymbol)
		{
			TextMesh[] texts = goSymbol.GetComponentsInChildren<TextMesh>(true);
			if(texts.Length > 0)
				textSYMBOLS = texts[0];
		}
		else
		{
			if(errorMissingButtons)
				Debug.LogError("Can't find key button for key SYMBOLS");
		}
	}
	
	protected char GetCurrentKey(int i)
	{
		if(symMode == 2)
			return sym2Keys[i];
		if(symMode == 1)
			return sym1Keys[i];
		if(shiftMode)
			return shiftKeys[i];
		return baseKeys[i];
	}
	
	protected void FillTextKeys()
	{
		for(int i=0; i<baseKeys.Length; i++)
		{
			if(!textKeys[i])
				continue;
			textKeys[i].text = GetCurrentKey(i).ToString();
		}
		
		if(textSYMBOLS != null)
		{
			// The label names the layout this button switches to.
			if(symMode != 0)
				textSYMBOLS.text = "aB";
			else
				textSYMBOLS.text = "#12";
		}
		
		if(iconSHIFT != null)
		{
			if(symMode != 0)
				iconSHIFT.SetActive(false);
			else
				iconSHIFT.SetActive(true);
		}
		
		if(textSHIFT != null)
		{
			// In the symbol layouts a text naming the other page replaces the shift icon.
			if(symMode == 1)
			{
				textSHIFT.gameObject.SetActive(true);
				textSHIFT.text = "#/";
			}
			else if(symMode == 2)
			{
				textSHIFT.gameObject.SetActive(true);
				textSHIFT.text = "12";
			}
			else
				textSHIFT.gameObject.SetActive(false);
		}
		
	}

	/// <summary>
	/// Only leading and trailing CR/LF characters are removed, so "\nabc\r\n" becomes "abc" and
	/// inner newlines and spaces stay.
	/// </summary>
	protected string TrimEndLineCharacters(string text)
	{
		while(text.Length > 0 && (text[0] == '\r' || text[0] == '\n'))
			text = text.Substring(1);
		
		while(text.Length > 0 && (text[text.Length-1] == '\r' || text[text.Length-1] == '\n'))
			text = text.Substring(0, text.Length-1);
		
		return text;
	}

}
