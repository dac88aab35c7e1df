/*
 * At Awake, removes or hides its GameObject when Player.VR differs from VR, preferring destroy,
 * then renderer off, then deactivation. When VR matches and platform is not any, platform's
 * integer value indexes customPlatformSolver, and the object is destroyed on any other runtime
 * platform.
 */
using System;
using UnityEngine;

[Serializable]
public class ShowWhen : MonoBehaviour {
	public bool VR = true;
	public bool destroy = true;
	public bool hideRend = false;
	public eCustomPlatform platform;
	
	private RuntimePlatform[] customPlatformSolver = new RuntimePlatform[] { 
		RuntimePlatform.WindowsEditor,
		RuntimePlatform.WindowsPlayer,
		RuntimePlatform.Android,
		RuntimePlatform.WindowsEditor,
	};

	void Awake() {
		if( Player.VR != VR ) {
			if( destroy )
				Destroy( this.gameObject );
			else if( hideRend )
				(this.gameObject.GetComponent (typeof(Renderer)) as Renderer).enabled = false;
			else
				this.gameObject.SetActive( false );
		} else if( platform != eCustomPlatform.any && Application.platform != customPlatformSolver[(int)platform] )
			Destroy( this.gameObject );
	}
}
