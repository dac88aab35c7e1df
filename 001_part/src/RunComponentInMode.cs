/*
 * Enables the chosen component only when Player.VR equals the VR flag, disabling it otherwise,
 * once during Awake.
 */
using UnityEngine;

[System.Serializable]
public class RunComponentInMode : MonoBehaviour 
{
	public Component m_Component = null;
	public bool VR = false;

public virtual void  Awake (){
	var c = m_Component.GetComponents<MonoBehaviour>();
	
	foreach ( MonoBehaviour s in c )	if ( s.Equals ( m_Component ) ) s.enabled = ( Player.VR == VR );
}

public virtual void  Main () {}
}
