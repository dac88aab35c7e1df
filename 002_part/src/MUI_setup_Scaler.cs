using UnityEngine;

/// <summary>
/// The menu's fitting to the flat screen: a screen narrower than the menu's designAspect (width to
/// height) shrinks the object by as much, from its own scale, at start and on UpdateScale (which
/// a list sends after it has laid out its rows at scale 1). In VR the menu keeps its own size:
/// Player.SetVRMode sets delete, and an MUI_setup_Scaler that wakes up while it is set removes
/// itself.
/// </summary>
[System.Serializable]
public class MUI_setup_Scaler : MonoBehaviour
{
	[System.NonSerialized]
	static public bool delete;

	public float designAspect = 16f / 9f;

	protected Vector3 orgScale;

	public virtual void Awake()
	{
		if(delete)
			Destroy(this);
		orgScale = transform.localScale;
	}

	public virtual void Start()
	{
		UpdateScale();
	}

	public virtual void UpdateScale()
	{
		float aspect = (float)Screen.width / Screen.height;
		transform.localScale = orgScale * Mathf.Min(1f, aspect / designAspect);
	}
}
