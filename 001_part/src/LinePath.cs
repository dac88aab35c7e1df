/*
 * Draws a callout line from lineStart through a joint and keeps lineEnd turned to face away from
 * the main camera. The line and rotation are refreshed only when the start or end local position
 * changes. With zoomAnimated, lineEnd eases toward a point just in front of the camera when the
 * camera looks almost straight at bkgObject. It eases back to its original spot when the camera
 * turns away. Both target points are fixed once in Start.
 */
using UnityEngine;

[System.Serializable]
public class LinePath : MonoBehaviour {
	public bool isLeft; // will adjust joint automatically
	public bool zoomAnimated ;
	public GameObject lineStart;
	public GameObject lineEnd;
	public Transform lineJoint; // middle
	public GameObject bkgObject;
	
	private LineRenderer lineRenderer;
	private Vector3 lastPos ;
	private Vector3 lastStartPos ;	
	
	private float moveDistance = 2;
	private float moveSpeed = 2; 
	private Vector3 startPosition;
	private Vector3 endPosition;
	
	public virtual void Start() {
		lineRenderer = (LineRenderer)lineStart.GetComponent(typeof(LineRenderer));
		lastPos = lineEnd.transform.localPosition;
		lastStartPos = lineStart.transform.localPosition;
		
		// endPosition lies moveDistance units from the camera along the camera-to-end direction,
		// as seen at Start. startPosition is the end's original world position. Later camera
		// motion does not update either point.
		Vector3 vectN = (lineEnd.transform.position - Camera.main.transform.position).normalized;
		startPosition = lineEnd.transform.position;
		endPosition = Camera.main.transform.position  + vectN * moveDistance;
		
		AdjustLineRenderer();
		AdjustRotation();
	}
	public virtual void Update() {
		// Only local position changes trigger a redraw; moving a parent alone does not.
		if(lastPos != lineEnd.transform.localPosition || lastStartPos != lineStart.transform.localPosition) {
			AdjustLineRenderer();
			AdjustRotation();
			lastPos = lineEnd.transform.localPosition;
			lastStartPos = lineStart.transform.localPosition;
		}
		if(zoomAnimated) {
			Vector3 vectBkg = bkgObject.transform.position - Camera.main.transform.position;
			float distBkg = vectBkg.magnitude;
			float dotBkg = Vector3.Dot( Camera.main.transform.forward, vectBkg.normalized);
			
			// The enter and leave thresholds differ, so the end does not oscillate. At 2 units
			// from bkgObject it moves in at a dot of 0.98 or more and back at 0.95 or less, and
			// holds still in between.
			if(dotBkg >= 1.0f - 0.04f/distBkg) {
				// Slerp with a per-frame factor approaches the target a share at a time, and stops
				// once within 0.005 units.
				if(  (lineEnd.transform.position - endPosition).magnitude > 0.005f)
					lineEnd.transform.position = Vector3.Slerp( lineEnd.transform.position, endPosition, Time.deltaTime * moveSpeed);
			}
			else if(dotBkg <= 1.0f - 0.1f/distBkg) {
				if(  (lineEnd.transform.position - startPosition).magnitude > 0.005f)
					lineEnd.transform.position = Vector3.Slerp( lineEnd.transform.position, startPosition, Time.deltaTime * moveSpeed);
			}
		}
	}
	private void  AdjustLineRenderer() {
		float posX = lineEnd.transform.localPosition.x;
		float sign = isLeft ? -1 : 1;
		float sign1 = isLeft ? 1 : -1;
		float scaleX = lineEnd.transform.localScale.x;
		
		// The joint is snapped to its preset offset only when the end lies on the isLeft side,
		// meaning x at or below 0 for left and at or above 0 for right. Otherwise the joint stays
		// where it was.
		if(posX * sign >= 0) {
			lineJoint.localPosition = new Vector3(isLeft ? -0.03f : 0.03f , 0.02f, 0);
		}
		
		// Sets point 1 to the joint, expressed in lineStart's local space; point 0 is not changed
		// here.
		lineRenderer.SetPosition(1, lineStart.transform.InverseTransformPoint(lineJoint.position));
		// The texture repeats once per 0.05 units of start-to-end distance, so 0.5 units gives 10
		// repeats.
		lineRenderer.material.mainTextureScale = new Vector2((lineEnd.transform.position - lineStart.transform.position).magnitude / 0.05f, 1);
	}
	
	private void  AdjustRotation() {
		// Points lineEnd's forward along the ray from the camera through it.
		lineEnd.transform.rotation  = Quaternion.LookRotation( lineEnd.transform.position - Camera.main.transform.position);
	}
}
