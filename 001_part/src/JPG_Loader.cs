/*
 * Loads an image from the streaming assets folder and puts it on materials or on this object's
 * renderer. The material loader keeps each material's original texture from Start and puts it back
 * when the application quits. Within each class, a static flag makes instances take turns. One
 * coroutine waits while the flag is set, then sets it, downloads with WWW, assigns the texture,
 * and clears it a few frames later. The object loader hides its renderer while its request is
 * pending, and skips the download when the name matches the last request.
 */
using UnityEngine;
using System.Collections;
using System.IO;

[System.Serializable]
public class JPG_Load_to_material : MonoBehaviour {
	public string fileName;
	public bool mipmaps = true;
	public Material[] material;
	/// <summary>
	/// Filled in Start from each material's mainTexture at the same index, and used by
	/// OnApplicationQuit to put them back.
	/// </summary>
	private Texture[] oldTex;
	[System.NonSerialized]
	public static bool loading;
	private string lastName = string.Empty;
	
	public virtual void Start() {
		
		// Keeps this object, and so its coroutine, alive across scene loads.
		DontDestroyOnLoad(gameObject);
		
		oldTex = new Texture[material.Length];
		for(int i = 0; i < material.Length; i++) oldTex[i] = material[i].mainTexture;
		StartCoroutine(LoadJPG(fileName));
	}
	public virtual IEnumerator LoadJPG(string fName) {
		
		// Polls once per frame until no other instance of this class is loading.
		while( loading)
			yield return null;
		
		Debug.Log("Loading: " + fName + "   " + Time.time);
		loading = true;
		var url = Path.Combine (Application.streamingAssetsPath, fName);
		
		WWW www  = new WWW( url);
		yield return www;
		
		// LoadImageIntoTexture replaces this texture's size and pixels with the downloaded image;
		// whether it has mipmaps comes from the field.
		var tex = new Texture2D(32, 32, TextureFormat.ARGB32 , mipmaps);
		www.LoadImageIntoTexture( tex);
		
		// Every material gets the same texture instance.
		for(int i = 0; i <  material.Length; i++) {
			material[i].mainTexture = tex;
		}
		
		Debug.Log("Loaded: " + fName + "   " + Time.time);
		yield return null;
		
		www.Dispose();
		
		yield return null;
		yield return null;
		
		// The flag clears only after Dispose and two more frames, so the next waiting load starts
		// then. UnloadUnusedAssets frees textures that nothing references any more.
		loading = false;
		Resources.UnloadUnusedAssets();
	}
	
	
	public virtual void OnApplicationQuit() {
		// Restores the textures captured in Start, index by index.
		for(int i = 0; i <  material.Length; i++)
			material[i].mainTexture = oldTex[i];
	}
}
[System.Serializable]
public class JPG_load_to_object : MonoBehaviour {
	[System.NonSerialized]
	public static bool loading;
	public string fileName = string.Empty;
	public bool loadOnStart = true;
	private string lastName = string.Empty;
	
	public virtual void Start() {
		// Loads automatically only when loadOnStart is set and a file name is given.
		if(  loadOnStart && !string.IsNullOrEmpty( fileName))
			StartCoroutine( JPG_Load( fileName));
	}
	public virtual void JPG_Reset() {
		// With lastName cleared, the next JPG_Load call for the same name downloads again instead
		// of only showing the renderer.
		lastName = string.Empty;
	}
	/// <summary>
	/// The delayed overload returns at once if the name matches the last request. Otherwise it
	/// waits `delay` seconds and starts the one-argument overload as a separate coroutine, which
	/// checks lastName again.
	/// </summary>
	public virtual IEnumerator JPG_Load(string fName, float delay) {
		if( fName == lastName) {
			GetComponent<Renderer>().enabled = true;
			yield break;
		}
		yield return new WaitForSeconds(delay);
		StartCoroutine(JPG_Load(fName));
		yield break;
	}
	public virtual IEnumerator JPG_Load(string fName) {
		// A repeat of the last requested name only shows the renderer again; nothing is
		// downloaded.
		if( fName == lastName) {
			GetComponent<Renderer>().enabled = true;
			yield break;
		}
		
		// lastName stores the name as passed, before lowercasing, so "Foo.JPG" is remembered as
		// given, while the download uses "foo.jpg".
		lastName = fName;
		fName = fName.ToLower();
		
		// The renderer stays hidden from the request until the texture is assigned, including the
		// time spent waiting for the flag.
		GetComponent<Renderer>().enabled = false;
		
		while( loading)
			yield return null;
		
		loading = true;
		
		var url = Path.Combine (Application.streamingAssetsPath, fName);
		
		var www = new WWW(url);
		yield return www;
		
		GetComponent<Renderer>().enabled = true;
		// Renderer.material gives this renderer its own material instance, so other objects
		// sharing the material keep their texture.
		GetComponent<Renderer>().material.mainTexture = www.texture;
		
		yield return null;
		www.Dispose();
		yield return null;
		yield return null;
		
		loading = false;
		Resources.UnloadUnusedAssets();
	}
}
