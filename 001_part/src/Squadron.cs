/*
 * Spawns a squadron in waves, with one ship per prefab placed along the spawner's right axis. The
 * next wave starts only after every ship of the previous wave is destroyed. The Idle coroutine
 * drives the waves, and the hold flag pauses it. The counting methods report progress from the
 * ship array and the remaining waves. OnDestroy removes any live ships.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Squadron : MonoBehaviour 
{
	public GameObject[] prefab;
	/// <summary>
	/// Counted down by one per wave while above zero, so 1.5 gives two waves.
	/// </summary>
	public float waves = 2;
	public float startDelay = 0;
	public float nextWaveDelay = 1;
	public float spreadX = 0;
	public bool hold = false;	//Will wait until it is false to spawn next wave
	
	public bool setParent = false;
	public bool randomRotation = false;
	public bool addObjective = false;
	public eQuadType objective;
	
	private GameObject[] ship;
	
	private bool deployed = false;
	public eVoiceSquadron voice;
	public static string[] suffix = new string[] { "Enemies incomming ", "Enemy approach ", "Enemy spotted ", "Enemy ship detected " };
	
/***********************************************************************************************************************************/
public virtual void  Awake (){
	// With no prefabs or fewer than one wave, only this component is removed and no coroutine
	// starts.
	if ( prefab.Length < 1 || !(waves >= 1) ){
		Object.Destroy ( this );
		return;
	}
	ship = new GameObject[prefab.Length];
	if ( this.GetComponent<Renderer>() ) this.GetComponent<Renderer>().enabled = false;
	StartCoroutine ( Idle() );
}

/// <summary>
/// Remaining waves times the wave size, plus the ships still alive: 3 prefabs, 2 waves left and 1
/// alive give 7.
/// </summary>
public virtual int  CountAllShips (){
	float total = waves * prefab.Length;
	if ( ship == null ) return (int) total;
	foreach ( GameObject s in ship ) if ( s != null ) total += 1;
	return (int) total;
}

int  CountFlyingShips (){
	int total = 0;
	foreach ( GameObject s in ship ) if ( s != null ) total += 1;
	return total;
}

/// <summary>
/// Before deployment, and while a fresh wave is still due (none flying, waves left, not held), a
/// full wave size is reported.
/// </summary>
public virtual int  CountCurrentShips (){
	int total = 0;
	if ( deployed ){
		total = CountFlyingShips();
		if ( total == 0 && waves > 0 && !hold ) total = prefab.Length;
	} else total = prefab.Length;
	return total;
}

public virtual int  TotalInWave (){
	return prefab.Length;
}

public virtual bool  IsDeployed (){
	return deployed;
}

/// <summary>
/// Collects the indices of live ships into the front of aliveIndex, then picks one of the first j.
/// </summary>
public virtual GameObject  GetRandomShip (){
	if ( ship == null ) return null;
	var aliveIndex = new int[ship.Length];
	var j = 0;
	for ( var i = 0; i < ship.Length; i++ ) if ( ship[i] != null ) {
		aliveIndex[j] = i;
		j++;
	}
	return ship[aliveIndex[Rnd.R(0, j)]];
}

public virtual IEnumerator  Idle (){
	while ( hold ) yield return null;
	yield return new WaitForSeconds ( startDelay );
	while ( waves > 0 ){	//Loop of life
		while ( hold ) yield return null;
		if ( CountFlyingShips() < 1 ) {		//Next wave only when all enemies of the previous one are defeated
			deployed = false;
			yield return new WaitForSeconds ( nextWaveDelay );
			if ( voice != eVoiceSquadron.none ) {
				var vs = "";
				// Any voice other than these three plays a random phrase from suffix; these three
				// play their own name, with underscores turned into spaces.
				if ( voice != eVoiceSquadron.Enemies_incomming && voice != eVoiceSquadron.Enemy_approach && voice != eVoiceSquadron.Enemy_spotted) {
					vs = "u " + Squadron.suffix[ Rnd.R(Squadron.suffix.Length) ];
				} else {
					vs += "u " + voice;
				}
				vs = vs.Replace ( "_", " " );
				Voice.Play( vs );
			}
			for ( var i = 0; i < prefab.Length; i++ ) {
				// Ship i is offset by i times spreadX along the spawner's right axis: with spreadX
				// 10, the ships sit at 0, 10 and 20.
				ship[i] = (GameObject) Object.Instantiate ( prefab[i], this.transform.position + this.transform.right * i * spreadX, this.transform.rotation );
				ship[i].transform.name = ship[i].transform.name + " " +ship[i].GetInstanceID();
				if ( setParent ) ship[i].transform.parent = this.transform;
				if ( randomRotation ) ship[i].transform.Rotate ( Rnd.R(-60, 60), Rnd.R(0, 360), 0 );
				if ( addObjective ) ship[i].AddComponent<ScreenQuad>().SetType ( (int) objective );
				// Ships of a wave appear 1.5 seconds apart; deployed stays false until the whole
				// wave exists.
				yield return new WaitForSeconds(1.5f);
			}
			waves--;
			deployed = true;
		}
		yield return new WaitForSeconds ( 1 );
	}
}

public virtual void  ForceTarget ( GameObject target){
	foreach ( GameObject s in ship ) if ( s ) s.SendMessage ( "ForceTarget", target );
}
/// <summary>
/// Destroys the ships still alive, so they do not outlive the squadron.
/// </summary>
public virtual void  OnDestroy (){
	if ( ship == null ) return;
	foreach ( GameObject s in ship ) if ( s != null ) { 
		Object.Destroy ( s ); 
	}
}
	
public virtual void  Update (){ //for testing only, destroys all spawned ships on the D key
	if ( Input.GetKeyDown ( KeyCode.D ) ) foreach ( GameObject s in ship ) if ( s ) Object.Destroy ( s );
}

public virtual void  Main () {}
}
