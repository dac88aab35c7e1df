/*
 * Places a HUD element at an edge, corner or centre of what the main camera sees, then mirrors it
 * sideways to match the left-handed setting. On the first enable, Init waits one frame, runs
 * Recalculate and only then applies the hand setting. Recalculate positions the element as if for
 * the current rightHanded value, and ValidateHand flips it afterwards. Later enables only re-check
 * the hand. ValidateHand flips the element only when rightHanded disagrees with the setting, so
 * calling it again with the same setting changes nothing.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class HUDIconPosition : MonoBehaviour {
	public bool rightHanded;

	public bool alignTop;

	public bool alignCenterX;

	public bool alignCenterY;

	[Tooltip("Percentage")]
	public Vector2 margin;

	private bool inited;

	public HUDIconPosition()
	{
		rightHanded = true;
		alignTop = true;
	}

	public virtual IEnumerator Init()
	{
		yield return null;
		bool lh = MUI_data.Get(eSettingsCheck.handsLeft);
		Recalculate();
		ValidateHand(lh);
		inited = true;
	}

	public virtual void OnEnable()
	{
		if (!inited)
		{
			StartCoroutine(Init());
		}
		else
		{
			bool lh = MUI_data.Get(eSettingsCheck.handsLeft);
			ValidateHand(lh);
		}
	}

	public virtual void Recalculate()
	{
		Vector3 angle = transform.eulerAngles;
		// Rotation is zeroed so the renderer bounds are measured unrotated; the saved angles are
		// restored at the end.
		transform.eulerAngles = Vector3.zero;
		// With dirX -1 the formula gives margin + half width - extents, which pushes the element
		// to the right edge. For example, half width 5, extents 1 and margin 10 give x = 0.5 + 4 =
		// 4.5.
		float dirX = ((!rightHanded) ? 1f : -1f);
		if (alignCenterX)
		{
			dirX = 0;
		}
		float dirY = ((!alignTop) ? 1f : -1f);
		if (alignCenterY)
		{
			dirY = 0;
		}
		// The distance to the camera sets the frustum size, so the element lands at the visible
		// edge at its own depth.
		float dist = (Camera.main.transform.position - transform.position).magnitude;
		Vector2 frSize = GetFrustrumSizeAt(Camera.main, dist) / 2f;
		Bounds b = GetBounds();
		float x = margin.x / 100f * frSize.x + dirX * (b.extents.x - frSize.x);
		Vector3 localPos = transform.localPosition;
		localPos.x = x;
		transform.localPosition = localPos;
		float y = margin.y / 100f * frSize.y + dirY * (b.extents.y - frSize.y);
		localPos = transform.localPosition;
		localPos.y = y;
		transform.localPosition = localPos;
		transform.eulerAngles = angle;
	}

	public virtual Bounds GetBounds()
	{
		// The bounds start at zero size on the object's own position, so that point is always
		// inside them, even with no renderers.
		Bounds result = new Bounds(transform.position, Vector3.zero);
		foreach (Renderer r in gameObject.GetComponentsInChildren(typeof(Renderer)))
		{
			result.Encapsulate(r.bounds);
		}
		return result;
	}

	public virtual Vector2 GetFrustrumSizeAt(Camera cam, float dist)
	{
		// Visible height at a distance: for a 60° field of view at distance 10 this is 2·10·tan30°
		// ≈ 11.55; width is height × aspect.
		float height = 2f * dist * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		return new Vector2(height * cam.aspect, height);
	}

	public virtual void ValidateHand(bool isLeftHand)
	{
		if (rightHanded && isLeftHand)
		{
			rightHanded = false;
			InverseIcon();
		}
		else if (!rightHanded && !isLeftHand)
		{
			rightHanded = true;
			InverseIcon();
		}
	}

	public virtual void InverseIcon()
	{
		float x = transform.localPosition.x * -1f;
		Vector3 localPos = transform.localPosition;
		localPos.x = x;
		transform.localPosition = localPos;
		// Children are mirrored only when there are at least two; a single child keeps its offset.
		if (transform.childCount > 1)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				float childX = transform.GetChild(i).localPosition.x * -1f;
				Vector3 childPos = transform.GetChild(i).localPosition;
				childPos.x = childX;
				transform.GetChild(i).localPosition = childPos;
			}
		}
	}

}
