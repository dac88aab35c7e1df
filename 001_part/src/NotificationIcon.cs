/*
 * Places an indicator icon for this object. While the object was being rendered, the icon sits on
 * the object. Otherwise it is held on the edge of a rectangle in the eye camera's space, in the
 * direction of the object. Start measures the eye-to-icon distance and sizes the rectangle from
 * the eye's frustum at that distance. Update rebuilds the rectangle when the eye's local x
 * changes, then places the icon and turns it toward vrCam. OnWillRenderObject sets visible during
 * rendering and Update clears it after use, so each placement follows the previous frame's render.
 */
using UnityEngine;

[System.Serializable]
public class NotificationIcon : MonoBehaviour
{
	public Camera eye;
	public Transform icon;
	public VRCamera vrCam;
	private float dist;
	private Vector2 frustumSize;
	private Bounds boundings;
	private float eyeLastX;
	private bool visible;
	private float iconSize = 0.3f;
	private bool wasDisabled;
	
	public virtual void  Start ()
	{
		// Measured once here; this distance sets both the frustum size and the depth at which the
		// icon is held while the object is off screen.
		dist = (icon.position - eye.transform.position).magnitude;
		
		eyeLastX = eye.transform.localPosition.x;
		Vector3 c = new Vector3 (0f, 0f, dist + iconSize);
		boundings = new Bounds ();
		boundings.center = c;
		
		RecalculateFrustum ();
		RecalculateBoundings ();
	}
	
	public virtual void  OnEnable ()
	{
		icon.gameObject.SetActive (true);
		// On the first enable Start has not yet run and dist is still unset, so the recalculation
		// waits for Start; later enables redo it here.
		if (wasDisabled) {
			RecalculateFrustum ();
			RecalculateBoundings ();
		}
	}
	
	public virtual void  OnDisable ()
	{
		if (icon == null)
			return;
		icon.gameObject.SetActive (false);
		wasDisabled = true;
	}
	
	public virtual void  Update ()
	{
		if (eyeLastX != eye.transform.localPosition.x)
			RecalculateBoundings ();
		IndicatorPosition ();
		icon.LookAt (vrCam.transform.position); 
		visible = false;
	}
	
	
	public virtual void  RecalculateFrustum ()
	{
		frustumSize = GetFrustrumSizeAt (eye, dist);
		boundings.size = new Vector3 (frustumSize.x, frustumSize.y, 0f);
		boundings.extents = boundings.size / 2f;
	}
	
	
	public virtual void  RecalculateBoundings ()
	{
		float eyeDiffX = (eyeLastX - eye.transform.localPosition.x) * 100f;
		eyeLastX = eye.transform.localPosition.x;
		RecalculateFrustum ();
		Bounds buffer = new Bounds ();
		buffer.extents = boundings.extents;
		buffer.center = new Vector3 (-boundings.center.x, boundings.center.y, boundings.center.z);
		buffer.size = buffer.extents * 2f;
		boundings.Encapsulate (buffer);
		// Narrows the half-width by eyeOffset times half the frustum width: a half-width of 2 with
		// eyeOffset 0.1 gives 2 − 0.1·2 = 1.8.
		float newX = boundings.extents.x - vrCam.eyeOffset * frustumSize.x / 2f;
		Vector3 v = boundings.extents;
		           newX = v.x = newX;
		           boundings.extents = v;
	}
	
	public virtual void  IndicatorPosition ()
	{
		if (visible) {
			if ((icon.parent != transform)) {
				icon.parent = transform;
				icon.position = transform.position;
			}
		} else {
			Vector3 towardsTarget = (transform.position - eye.transform.position).normalized;
			float localDirX = Vector3.Dot (eye.transform.right, towardsTarget);
			float localDirY = Vector3.Dot (eye.transform.up, towardsTarget);
			if (icon.parent != eye.transform)
				icon.parent = eye.transform;
			icon.localPosition = PointOnBounds (boundings, new Vector3 (localDirX * dist, localDirY * dist, dist));
		}
	}
	
	public virtual Vector2 GetFrustrumSizeAt (Camera cam, float dist)
	{
		// The view height at distance d is 2·d·tan(fov/2), and the width is that height times
		// aspect: fov 60 and d 10 give a height of 11.55, and aspect 1.5 gives a width of 17.32.
		float size = (2f * dist * Mathf.Tan (cam.fieldOfView * 0.5f * Mathf.Deg2Rad));
		return new Vector2 ((size * cam.aspect), size);
	}
	
	public virtual Vector3 PointOnBounds (Bounds bounds, Vector3 dir)
	{
		Vector3 pointOnEdge = new Vector3 ();
		Vector3 extents = bounds.extents;
		// edgeX is the y at which the direction meets the side edge; if it lies within the
		// half-height the point goes on a side, otherwise on the top or bottom. With extents (2,
		// 1), direction (1, 0.25) gives (2, 0.5) and direction (1, 1) gives (1, 1).
		float edgeX = extents.x * dir.y / dir.x;
		if ((Mathf.Abs (edgeX) < extents.y)) {
			float sign = Mathf.Sign (dir.x);
			pointOnEdge = new Vector3 ((extents.x * sign), (edgeX * sign), 0f);
		} else {
			float sign = Mathf.Sign (dir.y);
			pointOnEdge = new Vector3 ((extents.y * dir.x / dir.y * sign), (extents.y * sign), 0f);
		}
		pointOnEdge += bounds.center;
		return pointOnEdge;
	}
	
	public virtual void  OnWillRenderObject ()
	{
		visible = true;
	}

}
