/*
 * Plays a ripple on the shield material from the point where a hit landed. Hit stores that point
 * and restarts the animation. Update then grows _EffectSize each frame until it reaches the
 * maximum, and then resets it to 0.
 */
using UnityEngine;

[System.Serializable]
public class ShieldEffect : MonoBehaviour
{
	public Renderer shieldRenderer;
	
	private float effectSize;
	private float effectMaxSize;
	private bool animate;
	
	public ShieldEffect()
	{
	     effectMaxSize = 10;
	}
	
	public virtual void Update ()
	{
	        if ( !animate )
	        {
	                return ;
	        }
	        if ( effectSize < effectMaxSize )
	        {
	                // Growing at 15 per second toward the maximum of 10, a ripple lasts about two
	                // thirds of a second.
	                effectSize += ((Time.deltaTime * 15f));
	                shieldRenderer.material.SetFloat ( "_EffectSize", effectSize );
	        }
	        else
	        {
	                animate = false;
	                shieldRenderer.material.SetFloat ( "_EffectSize", 0f );
	        }
	}
	
	public virtual void Hit (DamageInfo damage)
	{
	        // The hit point is converted into this object's local space before it is passed to the
	        // shader.
	        shieldRenderer.material.SetVector ( "_Position", transform.InverseTransformPoint ( damage.point ) );
	        effectSize = 0;
	        animate = true;
	}
}
