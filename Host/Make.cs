// Small helpers that build scene objects the way the engine's scene files would hold them.
using UnityEngine;

static class Make
{
	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		if (!active) go.SetActive(false);
		return go;
	}

	public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	/// <summary>A text on screen, with a renderer so that its size can be measured.</summary>
	public static TextMesh Text(string name, GameObject parent, string text = "", bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		go.AddComponent<MeshRenderer>();
		TextMesh t = go.AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	/// <summary>A text whose key the game translates (the Subtitle component of the menus).</summary>
	public static TextMesh Label(string name, GameObject parent, string key, bool active = true)
	{
		TextMesh t = Text(name, parent, key, active);
		t.gameObject.AddComponent<Subtitle>();
		return t;
	}

	/// <summary>A blank art placeholder of that name.</summary>
	public static AudioClip Clip(string name) { return new AudioClip { name = name }; }
}
