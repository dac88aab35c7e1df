/*
 * Holds a light colour and two nebula colours set in the Inspector; Start and Update do nothing.
 */
using UnityEngine;

[System.Serializable]
public class Star : MonoBehaviour 
{

		public Color lightColor = new Color(1, 1, 1, 1);
	    public Color nebulaColor1 = new Color(1, 1, 1, 1);
		public Color nebulaColor2 = new Color(1, 1, 1, 1);

public virtual void  Start (){
	
}

public virtual void  Update (){
	
}

public virtual void  Main () {}
}
