using UnityEngine;

[System.Serializable]
public class ShieldRotator : MonoBehaviour
{
	public Vector3 rotateSpeed;
	public float twistSpeed;
	public int twistMax;
	public int twistMin;
	private Renderer rend;
	private float twistDir;
	private float twist;
	
	public ShieldRotator()
	{
	}
	
	public virtual void Awake ()
	{
	        // This only logs; the ping-pong below assumes twistMax is at least twistMin.
	        if ( twistMax < twistMin )
	        {
	                Debug.LogError ( "twistMax must be greater than twistMin" );
	        }
	}
	
	public virtual void Start ()
	{
	        rend = ((Renderer)GetComponent ( typeof(Renderer)));
	        twist = 0;
	        twistDir = twistMax;
	}
	
	public virtual void Update ()
	{
	        // The lerp only nears its target, so the twist turns back within a tenth of the range
	        // of each limit; with max 10 and min 0 it turns at 9 and at 1.
	        twist = Mathf.Lerp ( twist, twistDir, (Time.deltaTime * twistSpeed) );
	        if ( twist >= (twistMax - (twistMax - twistMin) / 10f ) )
	        {
	                twistDir = twistMin;
	        }
	        else
	        {
	                if ( twist <= (twistMin + (twistMax - twistMin) / 10f ) )
	                {
	                        twistDir = twistMax;
	                }
	        }
	        rend.material.SetFloat ( "_Twist", twist );
	}
	
	public virtual void FixedUpdate ()
	{
	        // Per-second speed; inside FixedUpdate, Time.deltaTime is the fixed step.
	        transform.Rotate ( (Time.deltaTime * rotateSpeed) );
	}
}
