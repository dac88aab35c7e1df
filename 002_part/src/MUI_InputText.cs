using UnityEngine;

/// <summary>
/// A text field shown through a TextMesh (its own or the first one among its children). The
/// screen keyboard types into its own field with AddScreenKeyboardInput; while the keyboard is
/// open (SetKeyboardInputActive) the device's keys type into it too, and Return closes the
/// keyboard as its ENTER key does. A field of another screen opens the keyboard when clicked
/// (MUI_ScreenKeyboard.Show names that field) and gets the keyboard's text back on ENTER.
/// </summary>
[System.Serializable]
public class MUI_InputText : MonoBehaviour
{
	public TextMesh textMesh;
	public bool passwordInput;
	// A field of another screen: the keyboard that a click on it opens, its label there, and the
	// screen that the keyboard hides while open.
	public MUI_ScreenKeyboard screenKeyboard;
	public string label;
	public GameObject hideScreen;

	protected string _text = string.Empty;
	// The keyboard whose own field this is (a MUI_ScreenKeyboard), told of Return by message.
	protected MonoBehaviour ownerKeyboard;
	protected bool keyboardInputActive;

	public string text
	{
		get { return _text; }
		set
		{
			_text = value != null ? value : string.Empty;
			UpdateText();
		}
	}

	public virtual void Awake()
	{
		if(!textMesh)
			textMesh = GetComponentInChildren<TextMesh>();
		UpdateText();
	}

	/// <summary>
	/// The message that the menu input sends to the object clicked: the keyboard opens on this
	/// field's text.
	/// </summary>
	public virtual void Click()
	{
		if(screenKeyboard)
			screenKeyboard.Show(this, label, hideScreen);
	}

	/// <summary>
	/// Makes this the field that keyboard types into.
	/// </summary>
	public virtual void SetIsInputOfScreenKeyboard(MonoBehaviour keyboard)
	{
		ownerKeyboard = keyboard;
	}

	public virtual void SetKeyboardInputActive(bool active)
	{
		keyboardInputActive = active;
	}

	/// <summary>
	/// Character 8 (backspace) removes the last character, any other is added at the end.
	/// </summary>
	public virtual void AddScreenKeyboardInput(char c)
	{
		if(c == (char)8)
		{
			if(_text.Length > 0)
				text = _text.Substring(0, _text.Length - 1);
		}
		else
			text = _text + c;
	}

	public virtual void Update()
	{
		if(!keyboardInputActive)
			return;

		if(Input.GetKeyDown(KeyCode.Return))
		{
			if(ownerKeyboard)
				ownerKeyboard.SendMessage("OnInputEnter");
			return;
		}
		if(Input.GetKeyDown(KeyCode.Backspace))
			AddScreenKeyboardInput((char)8);
		if(Input.GetKeyDown(KeyCode.Space))
			AddScreenKeyboardInput(' ');

		bool shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
		for(KeyCode k = KeyCode.A; k <= KeyCode.Z; k++)
		{
			if(Input.GetKeyDown(k))
			{
				char c = (char)('a' + (k - KeyCode.A));
				AddScreenKeyboardInput(shift ? char.ToUpperInvariant(c) : c);
			}
		}
		for(KeyCode k = KeyCode.Alpha0; k <= KeyCode.Alpha9; k++)
		{
			if(Input.GetKeyDown(k))
				AddScreenKeyboardInput((char)('0' + (k - KeyCode.Alpha0)));
		}
	}

	protected void UpdateText()
	{
		if(!textMesh)
			return;
		if(passwordInput)
			textMesh.text = new string('*', _text.Length);
		else
			textMesh.text = _text;
	}
}
