/*
 * Shows a single on-screen text message with open and close animations, reached through static
 * calls on the last instance that ran Awake. Each Show variant sets the text and a hide time,
 * which Update checks every frame. Calls without a duration set the hide time 1,000,000 seconds
 * ahead, so the message stays until Hide is called. A new text that differs only in digits is
 * swapped in place; otherwise the shown message closes, the text is set, and the message reopens.
 * The busyHide, busyShow and showQueued flags keep these overlapping coroutines from deactivating
 * or restarting each other.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

[System.Serializable]
public partial class Message : MonoBehaviour {
	
	public GameObject background;
	private TextMesh text;
	private Vector2 offset;
	private Renderer textRend;
	private float hideTime;
	
	private bool busyHide;
	private bool busyShow;
	private bool showQueued;
	
	[NonSerialized]
	private static string[] lines;
	[NonSerialized]
	private static Message instance;	
	
	public Message () {
		offset = new Vector2(0.2f,0.2f);
	}
	
	public virtual void Awake () {
		text = (TextMesh) gameObject.GetComponent(typeof(TextMesh));
		textRend = (Renderer) gameObject.GetComponent(typeof(Renderer));
		instance = this;
		
		Hide();
	}
	
	public virtual void Update () {
		if( Time.time > hideTime ) {
			Hide();
			// Pushing hideTime far ahead stops Hide from being started again on every frame.
			hideTime = Time.time + 1000000;
		}
	}
	
	public static void Show(string t){
		instance.SetTextInternal(t);
		instance.hideTime = Time.time + 1000000;
	}
	
	public static void Show(string t, int param){
		instance.SetTextInternal(t, param.ToString());
		instance.hideTime = Time.time + 1000000;
	}
	
	public static void Show(string t, string param){
		instance.SetTextInternal(t, param);
		instance.hideTime = Time.time + 1000000;
	}
	
	public static void Show(string t, float time){
		instance.SetTextInternal(t);
		instance.hideTime = Time.time + time;
	}
	
	public static void Hide(){
		if( instance.gameObject.activeSelf ){
			instance.StartCoroutine( instance.CloseWithAnimation( true ) );
		}
	}
	
	public static bool IsVisible(){
		return instance!=null && instance.gameObject.activeSelf;
	}
	
	private IEnumerator CloseWithAnimation( bool clearText ) {
		
		if( showQueued )
		{
			if( clearText )
				showQueued = false;
		}
		
		if( busyHide ) {
			yield break;
		}
		
		gameObject.SendMessage("CloseAnimation");
		
		busyHide = true;
		
		yield return new WaitForSeconds(0.5f);
		
		// A text change queued during the half-second close keeps the object active and its text
		// intact.
		if( clearText && !showQueued )
		{
			gameObject.SetActive(false);
			text.text = String.Empty;
		}
		busyHide = false;
	}
	
	private IEnumerator OpenWithAnimation() {
		
		if( busyShow ) {
			yield break;
		}
		
		gameObject.SetActive(true);		
		gameObject.SendMessage("OpenAnimation");
		
		busyShow = true;
		yield return new WaitForSeconds(0.5f);
		busyShow = false;
	}
	
	void RefreshBackground()
	{
		Vector3 lastRotation = transform.eulerAngles;

		// Renderer bounds are aligned to the world axes, so rotation is zeroed while measuring and
		// restored afterwards. Dividing by lossyScale turns the size into local units, which are
		// then padded by 5 on x and y.
		transform.eulerAngles = Vector3.zero;

		Vector3 bgSize = textRend.bounds.size;
		
		transform.eulerAngles = lastRotation;

		var width = bgSize.x / transform.lossyScale.x;
		var height = bgSize.y / transform.lossyScale.y;

		Vector3 scale = new Vector3( width, height, 1) ;
		scale += new Vector3(5,5,0);
		
		background.transform.localScale = scale;
		background.SendMessage("Calculate");
	}
	
	private void AnimateTextChange(string t){
		t = t.Trim();
				
		if(t == text.text) return;
		
		if (!gameObject.activeInHierarchy)
			return;
				
		if( busyShow )
		{
			text.text = t;
			RefreshBackground();
		} else
		{
			showQueued = true;
			StartCoroutine(Coroutine_TextChange( t ) );
		}
		
		MUI_Sound.Play( 1 );
	}
	
	private IEnumerator Coroutine_TextChange(string t) {	
		string shownWithoutDigits = Regex.Replace(text.text,"[0-9]",String.Empty);
		string newWithoutDigits = Regex.Replace(t,"[0-9]",String.Empty);
		
		// For example, "Score 10" and "Score 11" both strip to "Score ", so the text is replaced
		// without any animation.
		if( shownWithoutDigits == newWithoutDigits )
		{
			text.text = t; 
			RefreshBackground();
			
			showQueued = false;
			yield break;
		} else if( text.text.Length > 0 )
		{
			// closing
			StartCoroutine( CloseWithAnimation( false ) );
			yield return new WaitForSeconds(0.5f);
			showQueued = false;
		}
		
		text.text = t;
		RefreshBackground();
		
		// opening
		StartCoroutine( OpenWithAnimation() );
	} 
}
