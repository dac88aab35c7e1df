/*
 * Shows text in a single shared box, five lines per page. Init creates the prefab, whose Awake
 * registers the instance.
 */
using UnityEngine;

[System.Serializable]
public partial class TextBox : MonoBehaviour 
{

	private TextMesh text;
	private GameObject box;
	private Vector2 offset = new Vector2 ( 0.2f, 0.2f );
	private int maxLines = 5;
	private static string[] lines = null;

	private static TextBox instance;
	private int lineToShow;


public virtual void  Awake (){
	text = this.transform.Find("Text").GetComponent<TextMesh>();
	box = this.transform.Find("Box").gameObject;
	TextBox.instance = this;
}

public static void  Init (){
	if ( !instance ) Object.Instantiate ( Resources.Load("TextBox"), new Vector3 ( 0, 0, -4 ), Quaternion.identity );
}

public static void  SetText ( string t ){
	Init();
	instance.SetTextInternal ( t );
}

public static bool  IsVisible (){
	bool v = instance != null;
	if ( v ) {
		v = instance.box.activeSelf;
	}
	return v;
}

/// <summary>
/// Joins up to maxLines lines from lineToShow, then advances the page by five. It sizes the box to
/// the text height plus padding and moves it so that its bottom sits at y = -5. For example, text
/// 1.2 high gives a box 1.6 high centred at -4.2.
/// </summary>
void  ShowLines (){
	var t = string.Empty;
	var i = lineToShow;
	for ( i = lineToShow; i < lines.Length && i < ( lineToShow + maxLines ); i++ ){
		if ( i != lineToShow ) t += "\n";
		t += lines[i];
	}
	lineToShow += 5;
	text.text = t;
	var tBound = text.GetComponent<Renderer>().bounds.size;
	var h = tBound.y + offset.y * 2;
	var s = box.transform.localScale;
	s.y = h;
	box.transform.localScale = s;
	box.SendMessage ( "Calculate" );
	var centreY = -5 + box.transform.localScale.y / 2;
	var p = this.transform.position;
	p.y = centreY;
	this.transform.position = p;
}

public virtual void  Click (){
	// The next page shows while lines are left.
	if ( lineToShow < lines.Length ) ShowLines (); else Hide ();
}

public virtual void  Main () {}
}
