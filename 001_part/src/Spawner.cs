/*
 * Creates one ship from the prefab at the spawner's pose on start. It can optionally tag the ship
 * with an objective marker and a party, and can then remove the spawner.
 */
using UnityEngine;

[System.Serializable]
public class Spawner : MonoBehaviour 
{

	public GameObject prefab;
	public bool destroySpawner = false;
	public eParty assignParty = eParty.none;
	public bool addObjective = false;
	public eQuadType objective;
	
	private GameObject _ship = null;
	public GameObject ship {
		get { 
			return _ship;
		}
		private set {
			_ship = value;
		}
	}

public virtual void  Start (){
	ship = (GameObject) Object.Instantiate ( prefab, this.transform.position, this.transform.rotation );
	// Appending the instance ID gives each spawned copy a distinct name.
	ship.transform.name = ship.transform.name + " " +ship.GetInstanceID();
	// The ship is parented to the spawner's parent, so it survives when the spawner object is
	// destroyed below.
	ship.transform.parent = this.transform.parent;
	if ( addObjective ) ship.AddComponent<ScreenQuad>().SetType ( (int) objective );
	if ( assignParty != eParty.none ) ship.GetComponent<Party>().party = assignParty;
	if ( destroySpawner ) Object.Destroy ( this.gameObject );
}

/// <summary>
/// Forwards the jump-out request to the ship, if it still exists.
/// </summary>
public virtual void  JumpOut ( float waitSec ){
	if ( _ship != null )	_ship.SendMessage ( "JumpOut", waitSec );
}

public virtual void  Main () {}
}
