using UnityEngine;

public partial class Message {

	/// <summary>
	/// Shows the translated text: a hidden message opens with it, a visible one changes its text
	/// through AnimateTextChange.
	/// </summary>
	private void SetTextInternal(string t){
		ShowText(Trl.Get(t));
	}

	/// <summary>
	/// The parameter (a count, say) follows the translated text, as the missions build such texts
	/// themselves with Trl.Get(key) + " " + count.
	/// </summary>
	private void SetTextInternal(string t, string param){
		ShowText(Trl.Get(t) + " " + param);
	}

	private void ShowText(string t){
		if( gameObject.activeSelf ) {
			// A text given while the message closes keeps it open (CloseWithAnimation reads showQueued).
			if( busyHide ) showQueued = true;
			AnimateTextChange(t);
			return;
		}
		gameObject.SetActive(true);
		text.text = t.Trim();
		RefreshBackground();
		StartCoroutine( OpenWithAnimation() );
	}
}
