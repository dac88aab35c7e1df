using UnityEngine;

/// <summary>
/// A list that scrolls up and down: this object is the anchor that holds the rows (its active
/// children, laid out downwards from the first) and moves up to bring the lower rows into the
/// window. Scroll 0 is the original position (the first row at the top); the most is when the
/// last row is visibleHeight above the window's bottom, so with visibleHeight 0 the list scrolls
/// until the last row stands where the first one started.
/// </summary>
[System.Serializable]
public class MUI_Scroll : MonoBehaviour
{
	/// <summary>
	/// The height of the window through which the rows are seen, in the anchor's parent space.
	/// </summary>
	public float visibleHeight = 0f;

	protected Vector3 orgPos;
	protected float maxScroll;

	public virtual void Awake()
	{
		orgPos = transform.localPosition;
	}

	/// <summary>
	/// Takes localPos as the anchor's local position at scroll 0.
	/// </summary>
	public virtual void ResetOrgPos(Vector3 localPos)
	{
		orgPos = localPos;
	}

	/// <summary>
	/// Measures the rows again: the span from the highest to the lowest active child, at the
	/// anchor's scale, less the window gives how far the list can scroll.
	/// </summary>
	public virtual void Recalculate()
	{
		bool any = false;
		float top = 0f;
		float bottom = 0f;
		foreach(Transform tr in transform)
		{
			if(!tr.gameObject.activeSelf)
				continue;
			float y = tr.localPosition.y;
			if(!any || y > top)
				top = y;
			if(!any || y < bottom)
				bottom = y;
			any = true;
		}

		float height = (top - bottom) * transform.localScale.y;
		maxScroll = Mathf.Max(0f, height - visibleHeight);
	}

	/// <summary>
	/// Back to the top.
	/// </summary>
	public virtual void ResetScroll()
	{
		transform.localPosition = orgPos;
	}

	/// <summary>
	/// Keeps the anchor between the top and the most it can scroll, on the line it scrolls along.
	/// </summary>
	public virtual void Clamp()
	{
		float scroll = Mathf.Clamp(transform.localPosition.y - orgPos.y, 0f, maxScroll);
		transform.localPosition = orgPos + new Vector3(0f, scroll, 0f);
	}
}
