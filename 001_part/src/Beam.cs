using UnityEngine;

/// <summary>
/// A beam of light from this object: to the target that SetTarget names (the shield charger's
/// beam to the player, the shield's beam to its source), its end moved off the target by
/// SetOffset, else straight ahead for length (the gate's beams). When it comes on (OnSpawned, or
/// a new target) it grows from this object to its full reach in growTime. end is where it reaches
/// now; a line renderer on the object draws it.
/// </summary>
[System.Serializable]
public class Beam : MonoBehaviour
{
	public float length = 100f;
	public float growTime = 0.5f;
	public Vector3 end;

	private GameObject target;
	private Vector3 offset;
	private float grown = 1f;

	public virtual void SetTarget(GameObject t)
	{
		target = t;
		grown = 0f;
	}

	public virtual void SetOffset(Vector3 o)
	{
		offset = o;
	}

	public virtual void OnSpawned()
	{
		grown = 0f;
	}

	public virtual void LateUpdate()
	{
		grown = growTime > 0f ? Mathf.Min(1f, grown + Time.deltaTime / growTime) : 1f;
		Vector3 from = transform.position;
		Vector3 to = target ? target.transform.position + offset : from + transform.forward * length;
		end = from + (to - from) * grown;
		LineRenderer line = GetComponent<LineRenderer>();
		if (line)
		{
			line.SetPosition(0, from);
			line.SetPosition(1, end);
		}
	}
}
