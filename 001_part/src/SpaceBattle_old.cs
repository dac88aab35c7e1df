/*
 * Runs an endless wave battle. After the intro console and undocking, it waits for the player's
 * jump to the first battle location. It then loops, spawning random enemies, and once all of them
 * are destroyed it unlocks a jump to the next location. Each wave gets a power budget that grows
 * with the wave number. That budget is filled with shuffled ship types unlocked by that wave,
 * capital ships first. BattleLoop and SpawnEnemies share the enemies list, the wave counter and
 * the spawnEnemies flag.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SpaceBattle_old : MonoBehaviour 
{
	public int[] location;
	public Transform start;
	public GameObject locOutpost;
	public GameObject locBattle;
	public GameObject locInitial;
	public int battlesToOutpost = 3;
	
	public GameObject[] minorShips;
	public int[] minorFromWave;
	public int[] minorPower;
	
	public GameObject[] capitalShips;
	public int[] capitalFromWave;
	public int[] capitalPower;
	
	private int wave = 1;
	private bool spawnEnemies;
	private int enemiesToSpawn = 1;
	private int totalEnemyPower;
	private int currentEnemyPower;
	private int smallestPower = 40;
	private Transform currentTransform;
	
	private UnityScript.Lang.Array enemies;

public virtual void  Awake (){
	// location[0] is the start location and battle jumps begin at location[1], so at least two
	// entries are needed.
	LocationsManager.startLocation = location[0];
	locInitial.SetActive ( true );
	locBattle.SetActive ( false );
	locOutpost.SetActive ( false );
	enemies = new UnityScript.Lang.Array();
		
}

public virtual void  Start (){
	StartCoroutine ( Init() );
}

IEnumerator  Init (){
	// Resumes on the next frame, so the Start methods of the other scene objects have run before
	// the managers are called.
	yield return null;
	MusicManager.SetType ( MusicType.exploration );
	Player.SetMaxRockets();
	Navigation.Disable ();
	Navigation.AddLocations ( location );
	Player.SetPos ( start.position );
	Player.SetRotation ( start.rotation );
	ShipConsole.Show ("tSB_Init");
	while ( ShipConsole.IsVisible () ) yield return new WaitForSeconds ( 0.3f );
	Player.SetSpeed ( 1 );
	Message.Show ("tUndock");
	while ( Player.docked ) yield return new WaitForSeconds ( 0.3f );
	Message.Show ("tExecuteJump");
	Voice.Play ("u Execute hiperjump");
	Navigation.EnableOne ( location[wave] ); //Enable one, wait until we jump to proper location and hide message
	while ( Player.GetLocation() != location[wave] ) yield return new WaitForSeconds( 0.1f );
	locInitial.SetActive ( false );
	locBattle.SetActive ( true );
	currentTransform = locBattle.transform;
	Message.Hide();
	MusicManager.SetType ( MusicType.battle );
	spawnEnemies = true;
	StartCoroutine ( BattleLoop() );
}

IEnumerator BattleLoop ()
{
	while ( true ) {
		if ( spawnEnemies ) SpawnEnemies();
		int alive = 0;
		int j = 0;
		// Destroyed Unity objects compare equal to null, so this counts only live enemies; the
		// list itself is only ever added to.
		for ( j = 0; j < enemies.length; j++) if ( ( enemies[j] as GameObject ) != null ) ++alive;

		if ( alive > 0 ) {
			Message.Show ( "tDestroyEnemies", alive );
		} else {
			Message.Show ( "tWavesComplete", wave );
			++wave;
			yield return new WaitForSeconds ( 5 );
			Message.Show ( "tExecuteJump" );
			Voice.Play ( "u Execute hiperjump" );
			// Wraps through location; with three entries, wave 3 jumps back to location[0].
			int x = wave % location.Length;
			Navigation.EnableOne ( location[x] );
			while ( Player.GetLocation () != location[x] ) yield return new WaitForSeconds( 0.1f );
			Message.Hide();
			spawnEnemies = true;
		}
		yield return new WaitForSeconds ( 1 );
	}
}

void  SpawnEnemies (){
	CalculateEnemyPower();
	UnityScript.Lang.Array minor = new UnityScript.Lang.Array(); //Not all ships are available even if there is enough power, this array holds types that can be spawned
	UnityScript.Lang.Array capital = new UnityScript.Lang.Array();
	var i = 0;
	for ( i = 0; i < minorShips.Length; i++ ) {
		// Types whose unlock wave is later than the current wave are skipped; the FromWave and
		// Power arrays are read with the same index as the ship arrays.
		if ( minorFromWave[i] > wave ) continue;
		minor.Push ( i );
	}
	for ( i = 0; i < capitalShips.Length; i++ ) {
		if ( capitalFromWave[i] > wave ) continue;
		capital.Push ( i );
	}
	int[] smallI = new int[minor.length];
	int[] capitalI = new int[capital.length];
	for ( i = 0; i < minor.length; i++ ) smallI[i] = (int) minor[i];
	for ( i = 0; i < capital.length; i++ ) capitalI[i] = (int) capital[i];
	int spawned = 0;
	// Stops once less than smallestPower of budget is left, or when no unlocked type fits.
	while ( ( currentEnemyPower + smallestPower ) < totalEnemyPower ) {
		GameObject s = null;
		smallI = Rnd.Shuffle (smallI);
		capitalI = Rnd.Shuffle (capitalI);
		// Capital types are tried first in shuffled order, and the first one that still fits the
		// budget is spawned; minor types are tried only when none fits.
		for ( i = 0; i < capitalI.Length; i++ ) {
			var x = capitalI[i];
			if ( ( currentEnemyPower + capitalPower[x] ) > totalEnemyPower ) continue;
			s = (GameObject) Object.Instantiate ( capitalShips[x], currentTransform );
			currentEnemyPower += capitalPower[x];
			break;
		}
		if ( s == null ) {
			for ( i = 0; i < smallI.Length; i++ ) {
				var y = smallI[i];
				if ( ( currentEnemyPower + minorPower[y] ) > totalEnemyPower ) continue;
				s = (GameObject) Object.Instantiate ( minorShips[y], currentTransform );
				currentEnemyPower += minorPower[y];
				break;
			}
		}
		if ( s == null ) break;
		// Position is set in world space inside a box around the origin, and then the ship is
		// turned towards the player.
		s.transform.position = new Vector3 ( Rnd.R(-1500, 1500), Rnd.R(-500, 500), Rnd.R(-1500, 1500) );
		s.transform.LookAt( Player.Pos() );
		enemies.Push ( s );
		spawned++;
	}
	spawnEnemies = false;
	Debug.LogFormat( "Total power: {0} Current enemy power: {1} Total spawned: {2}", totalEnemyPower, currentEnemyPower, spawned );
}

void  CalculateEnemyPower (){
	// The budget is 150 times wave to the power 1.5, truncated: wave 1 gives 150, wave 2 gives 424
	// and wave 4 gives 1200. With smallestPower 40, wave 1 keeps spawning while less than 110 is
	// spent.
	totalEnemyPower = (int)( wave * Mathf.Sqrt(wave) * 150 );
	// Each wave spends its own budget.
	currentEnemyPower = 0;
}

/// <summary>
/// Fades out over one second before loading the scene stored in LoadingLevel.levelBackFromMission.
/// </summary>
public virtual IEnumerator  TheEnd (){
	FadeInOut.Out( 1 );
	yield return new WaitForSeconds ( 1 );
	UnityEngine.SceneManagement.SceneManager.LoadScene ( LoadingLevel.levelBackFromMission );
}

public virtual void  Main () {}
}
