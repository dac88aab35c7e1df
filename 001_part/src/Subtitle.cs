/*
 * Replaces a TextMesh's text with its translation, keeping the untranslated text as the lookup
 * key.
 */
using UnityEngine;

[System.Serializable]
public class Subtitle : MonoBehaviour 
{
	private string oryginalText = string.Empty;
	private bool recalculate = false;
	
	private TextMesh textMesh;
	
	public virtual void Start () {
		textMesh = GetComponent<TextMesh>();
		Translate();
	}
	
	public virtual void Translate() {
		if ( !textMesh ) return;
		// The key is captured only once, so later calls translate the source text again rather
		// than the already translated text.
		if ( oryginalText == string.Empty ) oryginalText = textMesh.text;
		textMesh.text = Trl.Get ( oryginalText );
		// A TextChanged message cannot go to an inactive object, so it is deferred until OnEnable.
		if ( gameObject.activeInHierarchy ) textMesh.gameObject.SendMessage ( "TextChanged", SendMessageOptions.DontRequireReceiver );
		else recalculate = true;
	}
	
	public virtual void OnEnable() {
		if ( !textMesh ) return;
		if ( recalculate ) {
			textMesh.gameObject.SendMessage ( "TextChanged", SendMessageOptions.DontRequireReceiver );
			recalculate = false;
		}
	}
	
	/// <summary>
	/// Takes the current text as the new key before translating.
	/// </summary>
	public virtual void TranslateFromStart () {
		TextMesh textMesh = GetComponent<TextMesh>();
		oryginalText = textMesh.text;
		Translate();
	}

	public virtual void Main () {}
}
