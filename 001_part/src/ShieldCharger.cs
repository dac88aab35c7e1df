/*
 * Charges the player's shield while they stay near this object, which acts as an invisible
 * charging zone. Awake turns the object's scale into a start radius and hides its renderer. Each
 * OnEnable runs Init, which waits four frames and then starts two loops that share the charging
 * flag. CheckDistance runs every half second: it sets the flag, shows or hides the beam and can
 * slow the player. Charge runs every tenth of a second and adds shield while the flag is set. Both
 * loops end once Player.IsAlive returns false.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShieldCharger : MonoBehaviour
{
	public float breakMargin;
	public float chargeValue;
	public bool slowPlayer;
	public GameObject beam;
	private float chargeDistance;
	
	private bool charging;
	
	private float voiceLastTime;
	private float voiceLastTimeRegen;
	
	public ShieldCharger()
	{
	     breakMargin = 20f;
	     chargeValue = 5f;
	}
	
	public virtual void Awake ()
	{
	        // The start radius is the mean of the three local scale components, so a scale of (3,
	        // 6, 9) gives a radius of 6.
	        chargeDistance = (transform.localScale.x + transform.localScale.y + transform.localScale.z) / 3f;
	        // The value is divided by ten and never drops below 1, so the default 5 becomes 1 and
	        // 30 becomes 3.
	        chargeValue = Mathf.Max((chargeValue / 10f ), (1f));
	        if ( GetComponent ( typeof(Renderer)) )
	        {
	                ((Renderer)GetComponent ( typeof(Renderer))).enabled = false;
	        }
	}
	
	public virtual void Start ()
	{
	}
	
	public virtual void OnEnable ()
	{
	        StartCoroutine ( Init ( ) );
	}
	
	private IEnumerator Init ()
	{
	        // Each yield skips one frame, so both loops start four frames after the object is
	        // enabled.
	        yield return null;
	        yield return null;
	        yield return null;
	        yield return null;
	        StartCoroutine ( CheckDistance ( ) );
	        StartCoroutine ( Charge ( ) );
	}
	
	public virtual IEnumerator CheckDistance ()
	{
	        while ( Player.IsAlive ( ) )
	        {
	                float dist = Vector3.Distance ( Player.Pos ( ), transform.position );
	                int maxShield = ((Hull_Player)Player.Pivot ( ).GetComponent ( typeof(Hull_Player) )).maxShield;
	                if ( !charging )
	                {
	                        // Charging only starts when the player is inside the radius and the
	                        // shield is below the maxShield of the Hull_Player on the player's
	                        // pivot.
	                        if ( ((dist < chargeDistance) && Player.GetShield ( ) < maxShield) )
	                        {
	                                beam.SetActive ( true );
	                                beam.SendMessage ( "SetTarget", Player.Pivot ( ), SendMessageOptions.RequireReceiver );
	                                charging = true;
	                                // The cue plays only once the stored time has passed, and each
	                                // play pushes that time ten seconds ahead, so it plays at most
	                                // once every ten seconds.
	                                if ( (voiceLastTime - Time.time) < 0 )
	                                {
	                                        voiceLastTime = (Time.time + 10f);
	                                        Voice.Play ( "u Charging shield" );
	                                }
	                                if ( slowPlayer )
	                                {
	                                        Player.SetSpeed ( 0.5f );
	                                }
	                        }
	                }
	                else
	                {
	                        // Charging stops only beyond the radius plus breakMargin, so with a
	                        // radius of 6 and the default margin of 20 it starts under 6 and stops
	                        // past 26.
	                        if ( ((dist > (chargeDistance + breakMargin)) || Player.GetShield ( ) >= maxShield) )
	                        {
	                                beam.SetActive ( false );
	                                charging = false;
	                                if ( slowPlayer )
	                                {
	                                        Player.SetSpeed ( 1f );
	                                }
	                                // This message plays only when charging ends on a full shield,
	                                // not when the player just leaves the range, and it has its
	                                // own ten-second spacing.
	                                if ( (Player.GetShield ( ) >= maxShield && (voiceLastTimeRegen - Time.time) < 0) )
	                                {
	                                        voiceLastTimeRegen = (Time.time + 10f);
	                                        Voice.Play ( "u Shield regenerated" );
	                                }
	                        }
	                }
	                yield return new WaitForSeconds ( 0.5f );
	        }
	}
	
	public virtual IEnumerator Charge ()
	{
	        while ( Player.IsAlive ( ) )
	        {
	                if ( charging )
	                {
	                        // The value is cast to int at ten ticks a second, so a chargeValue of
	                        // 1 adds 10 shield per second.
	                        Player.AddShield ( (int)chargeValue );
	                        beam.SendMessage ( "SetOffset", ( - Player.Up ( ) * 2f ), SendMessageOptions.RequireReceiver );
	                }
	                yield return new WaitForSeconds ( 0.1f );
	        }
	}
}
