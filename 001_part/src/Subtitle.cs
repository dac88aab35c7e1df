using UnityEngine;

[System.Serializable]
public class Subtitle : MonoBehaviour 
{
	private string oryginalText = string.Empty;
	private bool recalculate = false;
	
	private TextMesh tt;
	
	public virtual void Start () {
		tt = GetComponent<TextMesh>();
		Translate();
	}
	
	public virtual void Translate() {
		if ( !tt ) return;
		// Keeps the first text as the translation key, so translating again does not translate the
		// result.
		if ( oryginalText == string.Empty ) oryginalText = tt.text;
		tt.text = Trl.Get ( oryginalText );
		if ( gameObject.activeInHierarchy ) tt.gameObject.SendMessage ( "TextChanged", SendMessageOptions.DontRequireReceiver );
		else recalculate = true;
	}
	
	public virtual void OnEnable() {
		if ( !tt ) return;
		if ( recalculate ) {
			tt.gameObject.SendMessage ( "TextChanged", SendMessageOptions.DontRequireReceiver );
			recalculate = false;
		}
	}
	
	public virtual void TranslateFromStart () {
		TextMesh tt = GetComponent<TextMesh>();
		// Takes the current text as the new key before translating.
		oryginalText = tt.text;
		Translate();
	}

	public virtual void Main () {}
}
