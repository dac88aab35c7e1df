/*
 * Keeps a marker quad, made from a shared prefab, 25 units from the main camera in this object's
 * direction and facing along that line. Awake loads the prefab and three materials once into
 * static fields, then makes the quad; SetType picks the material by index and a smaller scale for
 * turrets. Enabling, disabling and destroying this component does the same to the quad.
 */
using UnityEngine;

[System.Serializable]
public class ScreenQuad : MonoBehaviour
{
	private static GameObject quadPrefab;
	public eQuadType type;
	public bool turret;
	
	
	private Transform quad;

	private static Material[] materials;
	private static bool ready;
	private Renderer _renderer;

public void Awake()
{
	if(! quadPrefab)
	    quadPrefab = Resources.Load("QuadPrefab") as GameObject;
	if( !ready )
	{
		materials = new Material[3];
		materials[0] = Resources.Load("Quad_Objective") as Material;
		materials[1] = Resources.Load("Quad_Destroy") as Material;
		materials[2] = Resources.Load("Quad_Protect") as Material;
		ready = true;
	}
	GameObject go = Instantiate( quadPrefab, Vector3.zero, Quaternion.identity );
	quad = go.transform;
	_renderer = quad.GetComponent(typeof(Renderer)) as Renderer;
	SetType( (int)type );

}

public void SetType(int i)
{
	type = (eQuadType)i;
	(quad.GetComponent( typeof(Renderer)) as Renderer).material = materials[i];
	if(turret)
		quad.localScale = new Vector3(1.1f, 1.1f, 1.1f);
	else 
		quad.localScale = new Vector3(1.8f, 1.8f, 1.8f);
}

public void OnDestroy () {
	if(quad)
		Destroy (quad.gameObject);
}

public void OnDisable () 
{
	if(quad)
		quad.gameObject.SetActive(false);
}

public void OnEnable()
{
	if(quad)
		quad.gameObject.SetActive(true);
}

public void Update () {
	if( Input.GetKeyDown( KeyCode.N ) )
		if( quad )
			Destroy( quad.gameObject );
	if( quad )
	{
		Vector3 dirToQuad = transform.position - Camera.main.transform.position;
		// Turret markers are hidden when the marker lies further along the parent's up direction
		// than the camera.
		if( turret && transform.parent && (Vector3.Dot(transform.parent.up, dirToQuad ) > 0 ) ) 
		{
			_renderer.enabled = false;
			return;
		}
		_renderer.enabled = true;
		quad.position = Camera.main.transform.position + dirToQuad.normalized * 25;
		quad.rotation = Quaternion.LookRotation( dirToQuad );

	}
}

public void DisableScreenQuad()
{
	quad.gameObject.SetActive(false);
}

public void EnableScreenQuad()
{
	quad.gameObject.SetActive(true);
}

}
