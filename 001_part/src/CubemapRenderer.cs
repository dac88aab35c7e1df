/*
 * Renders the scene from a hidden camera into a cubemap and binds it to a set of materials.
 * UpdateCubemap builds the camera and cubemap on first use, moves the camera to cubeCamera, waits
 * for the end of the frame, renders, then sets the texture as _CubeL or _Cube depending on
 * callDiffuseConverter. OnDisable destroys both, so the next run rebuilds them.
 */
using System.Collections;
using UnityEngine;

// Procedural Progressive Cubemapping

[System.Serializable]
[ExecuteInEditMode]
public class CubemapRenderer : MonoBehaviour {

	public Transform cubeCamera;	
	public int cubemapSize = 128;
	public int id;
	public Color bkg;

	public Cubemap cubemap;
	
	private Camera cam;
	public Material[] mat;
	public bool callDiffuseConverter;

	public void Start () {

	}

	public void RenderCubemap (int i) {
		// Only the renderer whose id matches reacts; 63 sets all six face bits, so every face is
		// redrawn.
		if (i == id)
			StartCoroutine(UpdateCubemap(63));
	}

	public IEnumerator UpdateCubemap (int faceMask) {
		if (!cam){
			GameObject go = new GameObject( "CubemapCamera", typeof(Camera) );
			go.hideFlags = HideFlags.HideAndDontSave;
			go.transform.position = cubeCamera.position;
			go.transform.rotation = Quaternion.identity;
			cam = go.GetComponent<Camera>();
			cam.farClipPlane = 2000;
			cam.nearClipPlane = 0.005f;
			cam.clearFlags = CameraClearFlags.SolidColor;
			cam.backgroundColor = bkg;
			cam.cullingMask = LayerMask.GetMask("Universe");
			cam.enabled = false;
		}

		cam.transform.position = cubeCamera.position;
		if (!cubemap){
			cubemap = new Cubemap( cubemapSize, TextureFormat.RGB24, false );
			cubemap.wrapMode = TextureWrapMode.Clamp;
		}
		
		yield return new WaitForEndOfFrame(); //RenderToCubemap is not thread-safe
		cam.RenderToCubemap( cubemap, faceMask );
		if(callDiffuseConverter)
		{
    		foreach(Material m in mat)
			    m.SetTexture("_CubeL", cubemap );
		}
		else
		{
    		foreach(Material m in mat)
			    m.SetTexture("_Cube", cubemap );
		}
		if(callDiffuseConverter)
		    yield return null;
	}

	public void OnDisable () {
		// The camera's hidden object goes with it, so each render cycle does not leave one behind.
		if (cam) DestroyImmediate( cam.gameObject );
		DestroyImmediate( cubemap );
	}
}
