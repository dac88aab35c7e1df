using UnityEngine;

/// <summary>
/// The opening and closing of a text (the message line, the checkpoint notice): OpenAnimation
/// fades the TextMesh in from clear over time seconds, CloseAnimation fades it out from where it
/// is; with hideWhenClosed the object switches itself off once faded out, else its owner does.
/// </summary>
[System.Serializable]
public class MUI_OpenClose : MonoBehaviour
{
	public float time = 0.5f;
	public bool hideWhenClosed;

	protected float alpha = 1f;
	protected float target = 1f;

	public virtual void OpenAnimation()
	{
		SetAlpha(0f);
		target = 1f;
	}

	public virtual void CloseAnimation()
	{
		target = 0f;
		if(alpha == 0f && hideWhenClosed)
			gameObject.SetActive(false);
	}

	public virtual void Update()
	{
		if(alpha == target)
			return;
		SetAlpha(Mathf.MoveTowards(alpha, target, time > 0f ? Time.deltaTime / time : 1f));
		if(alpha == 0f && hideWhenClosed)
			gameObject.SetActive(false);
	}

	protected void SetAlpha(float a)
	{
		alpha = a;
		TextMesh textMesh = GetComponent<TextMesh>();
		if(!textMesh)
			return;
		Color c = textMesh.color;
		c.a = a;
		textMesh.color = c;
	}
}
