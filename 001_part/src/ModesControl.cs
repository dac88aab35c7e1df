/*
 * Enables the colliders on the direct children of every mode object while this panel is enabled,
 * and disables them when it is disabled. Null entries and deeper descendants are skipped.
 */
using UnityEngine;

[System.Serializable]
public class ModesControl : MonoBehaviour {
	
	public GameObject[] modes;	
		
	

	public virtual void OnEnable () {
		ToggleColliders(true);
	}
	
	public virtual void OnDisable () {
		ToggleColliders(false);
	}
	
	public virtual void ToggleColliders ( bool enable  ) {
		
		foreach( GameObject go in modes ){
			
			if( go == null ){
				continue;
			}
			
			for( int i = 0; i < go.transform.childCount; i++ ){
				
				Collider _col = (Collider) go.transform.GetChild(i).gameObject.GetComponent(typeof(Collider));
				
				if( _col ){
					_col.enabled = enable;
				}
			}		
		}
			
	}
}
