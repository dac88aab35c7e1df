/*
 * Sets up and runs one randomly chosen space battle. Awake picks a start location. Start picks a
 * battle type, builds asteroids, a station or cargo crates in shuffled sectors, and instantiates
 * the matching SpaceBattleLogic prefab. Init then shows that prefab's messages once a second until
 * battleEnd is set. Public methods place squadrons relative to playerSector, drop supplies, expose
 * objectives and end the mission. MissionSuccess and MissionFail fade out and load the return
 * scene.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

[Serializable]
public class SpaceBattle : MonoBehaviour {
	[Header ("Location data")]
	public int[] location;

	[Header ("Ships")]
	public GameObject[] minorShips;
	public GameObject[] corvettes;
	public GameObject[] capitalShips;
	public GameObject[] friendlyShips;
	public GameObject enforcerPrefab;
	public GameObject transporterPrefab;
	
	[Header ("Stations")]
	public GameObject[] stations;
	public GameObject[] mines;
	public GameObject[] asteroidStations;
	
	[Header ("Collectible")]
	public GameObject shieldPrefab;
	public GameObject rocketPrefab;
	public GameObject boxesPrefab;

	[Header ("Other")]
	public GameObject[] asteroids;
	public Transform sectorParent;
	
	SpaceBattleLogic currentBattle;
	Transform playerSector;
	GameObject objectiveObject;
	bool battleEnd = false;
	
	GameObject dropShield = null;
	GameObject dropRocket = null;

	/// <summary>
	/// Translation keys indexed by cargo type minus one, so type 1 reads cargoNames[0].
	/// </summary>
	string[] cargoNames = { "tFood",  "tWeapons",  "tElectronics",  "tOre",  "tMaterials" };
	/// <summary>
	/// Box count per cargo after shuffling. Zero marks a decoy cargo of another type.
	/// </summary>
	int[] boxesInCargos;
	int boxesToCollect;
	int cargoTypeToCollect = 0;
	
	int enemyLayer;
	
	eSpaceBattleType battleType;
	
	GameObject[] objectives;
	
	void Awake() {		
		// location must be non-empty. One entry is chosen at random as the start location.
		int rnd = Rnd.R (0, location.Length);

		LocationsManager.startLocation = location[rnd];
		enemyLayer = LayerMask.NameToLayer( "EnemyShip" );
	}
	
	void Start () {
		// values and names come in the same order. One random index therefore gives both the enum
		// value and the prefab name loaded from SpaceBattle/.
		Array values = Enum.GetValues( typeof(eSpaceBattleType) );
		string[] names = Enum.GetNames( typeof(eSpaceBattleType) );
		int rnd = Rnd.R( 0, names.Length );
		battleType = (eSpaceBattleType)values.GetValue( rnd );
		
		// Must run before the battleParam switch below, because BuildEnvironment sets
		// cargoTypeToCollect for collectCrates.
		BuildEnvironment();
		
		GameObject battlePrefab = Resources.Load ("SpaceBattle/"+names[rnd]) as GameObject;
		GameObject battle = Instantiate( battlePrefab, transform );
		currentBattle = battle.GetComponent (typeof(SpaceBattleLogic)) as SpaceBattleLogic;
		
		switch( battleType ) {
			case eSpaceBattleType.collectCrates:
				currentBattle.battleParam = Trl.Get( cargoNames[cargoTypeToCollect-1] );
				break;
		}
		
		StartCoroutine(Init());
	}

	void BuildEnvironment() {
		int sectorsCount = 8;
		int asteroidsSectorsCount = 2;
		int asteroidsCount = 2;

		if( battleType == eSpaceBattleType.protectStation || battleType == eSpaceBattleType.collectCrates )
			asteroidsSectorsCount = 3;

		// Sectors are taken from the end of this shuffled list.
		int[] sectorNbr = { 0, 1, 2, 3, 4, 5, 6, 7 };
		sectorNbr = Rnd.Shuffle( sectorNbr );

		int s = 0;

		//////////
		// Asteroids
		//////////
		for( ; s < asteroidsSectorsCount; s++ ) {
			sectorsCount--;
			// Because of the decrement, asteroid sectors use indices 7 and 5, plus 3 when three
			// are built. The station then takes index 1. Crates take 4 and 2, and the player
			// sector takes 0. No two features share a sector.
			Transform sector = sectorParent.GetChild( sectorNbr[sectorsCount-s] );
			// The sector's x scale is split into 2*asteroidsCount slots. For example, scale 400
			// with 2 asteroids gives slots of 100 starting at -100, so the asteroids fall in
			// [-100,0] and [0,100].
			float scale = sector.localScale.x/(2*asteroidsCount);
			float p = -sector.localScale.x/2+scale;
			
			for( int j=0; j<asteroidsCount; j++ ) {
				int rnd = Rnd.R( 0,asteroids.Length );
				GameObject ast = Instantiate( asteroids[rnd], sector.position, Quaternion.identity );
				// The same offset range is used on all three axes, so the asteroids sit along the
				// sector's diagonal, one per slot.
				ast.transform.position = sector.position + new Vector3( Rnd.R(p, p+scale), Rnd.R(p, p+scale), Rnd.R(p, p+scale) );
				ast.transform.localEulerAngles = new Vector3( Rnd.R(-60, 60), Rnd.R(-60, 60), Rnd.R(-60, 60) );
				ast.transform.parent = transform;
				p += scale;
			}
		}
		

		
		//////////
		// Stations
		//////////
		switch( battleType ) {
			case eSpaceBattleType.protectStation: {
				sectorsCount--;
				Transform sector = sectorParent.GetChild( sectorNbr[sectorsCount-s] );

				int rnd = Rnd.R( 0, stations.Length );
				GameObject station = Instantiate( stations[rnd], transform.position, Quaternion.identity );
				station.transform.position = sector.position;
				station.transform.parent = transform;
				
				// playerSector is assigned only for protectStation and collectCrates. Squadron and
				// enemy placement read it.
				playerSector = sector;
				objectiveObject = station;
			}
			break;

			//////////
			// Boxes
			//////////
		case eSpaceBattleType.collectCrates: {
				cargoTypeToCollect = Rnd.R( 1, 6 );
				int nbrOfCargos = Rnd.R( 10, 15 );
				boxesToCollect = Rnd.R( 20, 5 + nbrOfCargos * 2 );
				int cargosWithAll = Rnd.R( 4, nbrOfCargos/2 );
				int cargosWithNotOnly = nbrOfCargos - cargosWithAll;

				boxesInCargos = new int[nbrOfCargos];

				objectives = new GameObject[boxesToCollect];
				
				int fillAll = Rnd.R( nbrOfCargos/2-3, nbrOfCargos/2 );
				int fill = fillAll;

				int boxesLeft = boxesToCollect;

				// Integer division gives the average boxes per cargo. For example, 25 boxes over 7
				// cargos gives 3.
				int wrongCargo = boxesToCollect/cargosWithNotOnly;
				
				int[] decoyTypes = {0,0,0,0,0};
				int decoyCount = 0;
				// Collects every cargo type from 1 to 5 except the one to collect. These form the
				// pool for decoy cargos.
				for( int k=1; k<6; k++ )
					if( k != cargoTypeToCollect ) {
					decoyTypes[decoyCount] = k;
					decoyCount++;
					}

				// Gives each cargo wrongCargo or wrongCargo+1 boxes until the total is used up.
				// The last cargo takes only what is left, as the objectives array is sized for
				// exactly boxesToCollect.
				for( int k=0; k<nbrOfCargos; k++ ) {
					if( boxesLeft > 0 ) {
						int box = Mathf.Min( Rnd.R( wrongCargo, wrongCargo+2 ), boxesLeft );
						boxesInCargos[k] = box;
						boxesLeft -= box;
					} else
						boxesInCargos[k] = 0;
				}
				
				// Shuffling spreads the filled cargos over both sectors rather than leaving them
				// at the front.
				boxesInCargos = Rnd.Shuffle( boxesInCargos );
				
				int sId = 0;
				int objectiveId = 0;

				// The first sector gets fillAll cargos and the second gets the rest, so sId visits
				// each entry of boxesInCargos once. Both sectors size their slots by fillAll.
				for( int k=0; k<2; k++ ) {
					if( k == 0 )
						fill = fillAll;
					else
						fill = nbrOfCargos-fillAll;
						
					sectorsCount--;
					Transform sector = sectorParent.GetChild( sectorNbr[sectorsCount-k] );
					float scale = sector.localScale.x/(2*fillAll);
					float p = -sector.localScale.x/2+scale;
					
					for( int j=0; j<fill; j++ ) {
						GameObject cargo = new GameObject();
						
						cargo.transform.position = sector.position + new Vector3( Rnd.R(p, p+scale), Rnd.R(p, p+scale), Rnd.R(p, p+scale) );
						cargo.transform.localEulerAngles = new Vector3( Rnd.R(-20, 20), Rnd.R(0, 360), Rnd.R(-20, 20) );
						cargo.transform.parent = transform;

						CargoHolder cargoHolder = cargo.AddComponent (typeof(CargoHolder)) as CargoHolder;
						// Cargos holding boxes carry the wanted type. Empty ones get a random
						// decoy type.
						int cargoType = boxesInCargos[sId] != 0 ? cargoTypeToCollect : decoyTypes[Rnd.R( 0, 4 )];

						cargoHolder.AddCargo( cargoType, 1 );

						GameObject cargoGO = cargoHolder.GetCargoAt( 0 ).gameObject;
						cargoGO.name = "Boxes" + boxesInCargos[sId];
						cargoGO.layer = enemyLayer;
						cargoGO.AddComponent (typeof(Party));

						// The Hull turns the cargo into a radar target with this object as its
						// listener. OnDestroyObjective is where its boxes are released and the
						// cargo removed.
						Hull hull = cargoGO.AddComponent (typeof(Hull)) as Hull;
						hull.myName = Trl.Get( cargoNames[cargoType-1] );
						hull.addToRadar = true;
						hull.radarType = RadarType.cargo;
						hull.type = hullType.Cargo;
						hull.maxHP = 400;
						hull.voice = eVoiceHull.Target_destroyed;
						StartCoroutine( hull.AddToRadar() );
						hull.listener = this.gameObject;
						hull.dontDestroy = true;

						for( int i=0; i<boxesInCargos[sId]; i++ ) {
							GameObject box = Instantiate( boxesPrefab, cargoGO.transform.position, Quaternion.identity );
							box.transform.localEulerAngles = new Vector3( Rnd.R(-60, 60), Rnd.R(-60, 60), Rnd.R(-60, 60) );
							box.transform.parent = cargoGO.transform;
							box.transform.localPosition = Vector3.zero;
							box.tag = "Objective";
							// Boxes start inactive inside their cargo and are recorded in
							// objectives in creation order.
							box.SetActive( false );
							objectives[objectiveId++] = box;
						}

						p += scale;
						sId++;
					}
				}

				sectorsCount--;
				Transform playerSector = sectorParent.GetChild( sectorNbr[sectorsCount-2] );
				this.playerSector = playerSector;
				
				Player.SetPos( playerSector.position );
				// LookRotation of the negated position turns the player toward the world origin.
				Player.SetRotation( Quaternion.LookRotation( -playerSector.position ) );
			}
			break;
		}
	}
	
	public void OnDestroyObjective( GameObject go ) {
		switch( battleType ) {
		case eSpaceBattleType.collectCrates:
			// Always takes the last child. Reparenting removes it from go, so childCount drops
			// until the loop ends. Each box is activated and scattered up to 30 units on each
			// axis.
			while( go.transform.childCount > 0 ) {
				Transform m = go.transform.GetChild( go.transform.childCount-1 );
				m.parent = transform;
				m.gameObject.SetActive( true );
				m.position = new Vector3( 
					m.position.x+Rnd.R(-30f, 30f), 
					m.position.y+Rnd.R(-30f, 30f), 
					m.position.z+Rnd.R(-30f, 30f));
			}
			
			Destroy( go );
			break;
		}
	}

	IEnumerator Init() {
		yield return null;

		MusicManager.SetType( MusicType.battle );
		Player.SetMaxRockets();

		Navigation.Disable();
		Player.SetSpeed( 1 );

		// Polls the battle logic once a second. An empty string shows nothing.
		while( !battleEnd ) {
			string m = currentBattle.GetMessage();
			if( m.Length>0 )
				Message.Show( m );
			
			yield return new WaitForSeconds( 1 );
		}
	}

	public void DropSupply() {
		// Needs objectiveObject with a Renderer, and only the protectStation setup assigns
		// objectiveObject.
		var extends = (objectiveObject.GetComponent (typeof(Renderer)) as Renderer).bounds.extents;
			
		// A drop is made only when none exists or the last one was destroyed. It appears
		// extents.y+100 above the objective's position.
		if( dropShield == null ) {
			dropShield = Instantiate( shieldPrefab, objectiveObject.transform.position, objectiveObject.transform.rotation );
			float shieldY = dropShield.transform.position.y+(extends.y+100);
			Vector3 shieldPos = dropShield.transform.position;
			shieldPos.y = shieldY;
			dropShield.transform.position = shieldPos;
			dropShield.transform.parent = transform;
		}
		
		if( dropRocket == null ) {
			dropRocket = Instantiate( rocketPrefab, objectiveObject.transform.position, objectiveObject.transform.rotation );
			float rocketY = dropRocket.transform.position.y+(extends.y+100);
			Vector3 rocketPos = dropRocket.transform.position;
			rocketPos.y = rocketY;
			dropRocket.transform.position = rocketPos;
			dropRocket.transform.parent = transform;
		}
	}
	
	public IEnumerator MissionSuccess() {
		// Setting battleEnd stops the Init message loop at its next check.
		battleEnd = true;
		Message.Hide();
		yield return new WaitForSeconds(1);
		Message.Show( "tMissionAccomplished" );
		yield return new WaitForSeconds(3);
		StartCoroutine( TheEnd() );
	}
	
	public IEnumerator MissionFail() {
		battleEnd = true;
		Message.Hide();
		yield return new WaitForSeconds(1);
		Message.Show( "tGameOver" );
		yield return new WaitForSeconds(3);
		StartCoroutine( TheEnd() );
	}
	
	public IEnumerator TheEnd() {
		FadeInOut.Out(1);
		yield return new WaitForSeconds(1);
		SceneManager.LoadScene( LoadingLevel.levelBackFromMission );
	}

	public void InitializeSquadron( Squadron squadron, string shipType ) {
		GameObject[] prefabs = null;
		int sCount = squadron.prefab.Length;
		// Enemy squadrons sit at -1.5 times the player sector's position, and friendly or enforcer
		// ones at 1.5. For example, a sector at (100,0,0) puts enemies at (-150,0,0) and friends
		// at (150,0,0), all facing the sector.
		float position = -1.5f;

		switch( shipType ) {
			case "Minor":
				prefabs = minorShips;
				break;
			case "Corvette":
				prefabs = corvettes;
				break;
			case "Capital":
				prefabs = capitalShips;
				break;
			case "Friendly":
				prefabs = friendlyShips;
				position = 1.5f;
				break;
			case "Enforcer":
				prefabs = new GameObject[1];
				prefabs[0] = enforcerPrefab;
				position = 1.5f;
				break;
			case "Transporter":
				prefabs = new GameObject[1];
				prefabs[0] = transporterPrefab;
				break;
		}
					
		// Only the length of the incoming prefab array is kept. Each slot is refilled with a
		// random prefab from the chosen pool.
		squadron.prefab = new GameObject[ sCount ];
		for( int i=0; i<sCount; i++ )
			squadron.prefab[i] = prefabs[ Rnd.R( 0, prefabs.Length ) ];

		squadron.gameObject.transform.position = new Vector3( playerSector.position.x*position, playerSector.position.y*position, playerSector.position.z*position );
		squadron.gameObject.transform.LookAt( playerSector.position );
	}

	public void SetAtEnemyPosition( GameObject go ) {
		// Uses the same mirrored -1.5 placement as enemy squadrons.
		go.transform.position = new Vector3( -1.5f*playerSector.position.x, -1.5f*playerSector.position.y, -1.5f*playerSector.position.z );
		go.transform.LookAt( playerSector.position );
	}

	/// <summary>
	/// objectiveObject is the station in protectStation battles.
	/// </summary>
	public GameObject GetObjectiveObject() {
		return objectiveObject;
	}

	/// <summary>
	/// objectives is built only for collectCrates, in box creation order.
	/// </summary>
	public GameObject[] GetObjectives() {
		return objectives;
	}
}
