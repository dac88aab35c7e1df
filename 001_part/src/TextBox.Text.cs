using UnityEngine;

public partial class TextBox {

/// <summary>
/// Translates the text, splits it into lines and shows the first page; Click shows the next ones.
/// </summary>
void  SetTextInternal ( string t ){
	lines = Trl.Get ( t ).Split ( '\n' );
	lineToShow = 0;
	box.SetActive ( true );
	text.gameObject.SetActive ( true );
	ShowLines ();
}

void  Hide (){
	box.SetActive ( false );
	text.text = string.Empty;
}
}
