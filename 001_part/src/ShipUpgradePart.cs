/*
 * One upgrade entry on the menu: a panel (lineEnd) linked by a LineRenderer, with title and
 * description text from Trl. Its checkbox collider is enabled only while the level is below max.
 * In VR, the panel slides toward the camera when looked at and back when the gaze leaves.
 */
using UnityEngine;

[System.Serializable]
public class ShipUpgradePart : MonoBehaviour {
	public int upgradeID;
	public bool isLeft;
	public GameObject lineEnd;
	public Transform lineJoint;
	public TextMesh title;
	public TextMesh desc;
	public GameObject checkBoxObj;
	public GameObject bkgObject;
	
	private LineRenderer lineRenderer;
	private Vector3 lastPos;
	private float moveDistance = 2.0f;
	private float moveSpeed = 2.0f;
	
	private Vector3 startPosition;
	private Vector3 endPosition;
	
	public void Start () 
	{
		this.lineRenderer = (LineRenderer)this.GetComponent(typeof(LineRenderer));
		// RefreshDesc at the end of Start re-enables the collider whenever the level is still
		// below max.
		if (HaveUpgrade(this.upgradeID-1))
		{
			((Collider)checkBoxObj.GetComponent(typeof(Collider))).enabled = false;
		}
		
		this.lastPos = this.lineEnd.transform.localPosition;
		
		var camerapos = this.lineEnd.transform.position-Camera.main.transform.position;
		camerapos = camerapos.normalized;
		
		this.startPosition = this.lineEnd.transform.position;
		// The VR target sits moveDistance units from the camera, on the line toward the panel's
		// start.
		this.endPosition = Camera.main.transform.position + camerapos*this.moveDistance;
		
		AdjustLineRenderer();
		AdjustRotation();
		
		this.title.text = Trl.Get("tShipUpgrade"+this.upgradeID);
		
		this.RefreshDesc();
	}
	
	public void RefreshDesc()
	{
		var currUpgrade = PlayerUpgrade.GetUpgrade(upgradeID-1);
		var maxUpgrade = PlayerUpgrade.upgradeMaxLevel[upgradeID-1];
		var previewValue = 0;
		if (currUpgrade < maxUpgrade)
		{
			// While upgradable, the description previews the next level's value; at max it shows
			// the current level's value.
			previewValue = (int)PlayerUpgrade.GetUpgradePreviewValue(upgradeID-1,currUpgrade+1);
			((Collider)checkBoxObj.GetComponent(typeof(Collider))).enabled = true;
		}
		else
		{
			previewValue = (int)PlayerUpgrade.GetUpgradePreviewValue(upgradeID-1,currUpgrade);
			((Collider)checkBoxObj.GetComponent(typeof(Collider))).enabled = false;
		}
		
		var curLvl = Trl.GetFormat("tShipUpgradeCurrentLevel",currUpgrade+"/"+maxUpgrade);
		
		this.desc.text = curLvl+"\n"+Trl.GetFormat("tShipUpgradeDesc"+this.upgradeID,""+previewValue);
	}
	
	public void Update()
	{
		// The line and facing are recomputed only when the panel's local position changed.
		if (this.lastPos != this.lineEnd.transform.localPosition)
		{
			AdjustLineRenderer();
			AdjustRotation();
			
			this.lastPos = this.lineEnd.transform.localPosition;
		}
		
		if (Player.VR)
		{
			var camdist = this.bkgObject.transform.position - Camera.main.transform.position;
			var dist = camdist.magnitude;
			
			var angle = Vector3.Dot(Camera.main.transform.forward, camdist.normalized);
			// A gap between the two thresholds keeps the panel from jittering. At distance 2 it
			// moves in when the dot is at least 0.98 and out when it is at most 0.95, with no
			// movement in between.
			if (angle >= 1f - 0.04f/dist)
			{
				if ((this.lineEnd.transform.position - this.endPosition).magnitude > 0.005f) this.lineEnd.transform.position = Vector3.Slerp(this.lineEnd.transform.position, this.endPosition, Time.deltaTime*this.moveSpeed);
			} else if (angle <= 1f - 0.1f/dist)
			{
				if ((this.lineEnd.transform.position - this.startPosition).magnitude > 0.005f) this.lineEnd.transform.position = Vector3.Slerp(this.lineEnd.transform.position, this.startPosition, Time.deltaTime*this.moveSpeed);
			}
		}
	}
	
	public void ToggleUpgrade()
	{
		this.RefreshDesc();
	}
	private void AdjustLineRenderer()
	{
		var posright = this.lineEnd.transform.localPosition.x;
		var sign = this.isLeft ? -1.0f : 1.0f;
		
		// The joint snaps to ±0.03 on x when the panel lies on its own side; the line's second
		// point then follows the joint in local space.
		if (posright*sign >= 0) this.lineJoint.localPosition = new Vector3(this.isLeft ? -0.03f : 0.03f,0.02f,0.0f);
		
		this.lineRenderer.SetPosition(1,this.transform.InverseTransformPoint(this.lineJoint.position));
	}
	private void AdjustRotation()
	{
		// Points the panel's forward axis along the line from the camera to the panel.
		this.lineEnd.transform.rotation = Quaternion.LookRotation(this.lineEnd.transform.position-Camera.main.transform.position);
	}
	
	private bool HaveUpgrade(int id)
	{
		// Any nonzero level counts as owned.
		return PlayerUpgrade.GetUpgrade(id) != 0;
	}
}
