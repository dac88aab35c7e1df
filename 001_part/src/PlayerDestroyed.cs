/*
 * Runs the player's death sequence in the TheEnd coroutine: it turns the player off, spawns an
 * explosion, shows the shattered glass, hides objects, fades out, resets rockets and crew points
 * and loads the death level. Update ramps the glass material's _Effect value while TheEnd has it
 * running.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerDestroyed : MonoBehaviour
{
 public Transform pilot;
 public GameObject shipPivot;
 public GameObject shatteredGlass;
 public GameObject[] hide;
 public GameObject expl;
 
 private Material glassMat;
	private float shatteredValue;
	
	public virtual void  Awake()
	{
		shatteredGlass.SetActive(false);
		glassMat = shatteredGlass.GetComponent<Renderer>().material;
		glassMat.SetFloat("_Effect", 0);
	}
	
	public virtual IEnumerator  TheEnd()
	{
		Player.TurnOff();
		
		GameObject explosion = Instantiate(expl, shipPivot.transform.position, shipPivot.transform.rotation) as GameObject;
		explosion.transform.parent = transform;
		
		yield return new WaitForSeconds(.5f);
		
		// A value above zero starts Update's ramp, which adds 0.01 per frame and stops once it
		// reaches 1, about 99 frames later.
		shatteredValue = .01f;
		shatteredGlass.SetActive(true);
		
		yield return new WaitForSeconds(1.5f);
		
 	foreach (var g in hide)
 	{
 		g.SetActive(false);
 	}   
  pilot.parent = transform;
		shipPivot.SetActive(false);
		FadeInOut.Out(1);
		
		yield return new WaitForSeconds(1);
		
		shatteredGlass.SetActive(false);
		shatteredValue = 0;
		glassMat.SetFloat("_Effect", 0);
		
		Player.SetRockets(0);
		Crew.pointsToAdd = 0;

        UnityEngine.SceneManagement.SceneManager.LoadScene(Player.levelToLoadOnDeath);
	}
	
	public virtual void  Update()
	{
		if (shatteredValue > 0 && shatteredValue < 1)
		{
			shatteredValue = Mathf.Clamp(shatteredValue + .01f, 0, 1);
			glassMat.SetFloat("_Effect", shatteredValue);
		}
	}
}
