using UnityEngine;

/// <summary>
/// A frame behind a text, sized to the text on Calculate (the target cursor sends it when it names
/// a new target): as wide as the longest line at charWidth a character and as high as its lines
/// at lineHeight each, in the text's local units, with margin on each side; the frame
/// (a MUI_Background) then builds itself for that size.
/// </summary>
[System.Serializable]
public class MUI_TextFrame : MonoBehaviour
{
	public GameObject frame;
	public float charWidth = 0.2f;
	public float lineHeight = 0.3f;
	public float margin = 0.1f;

	public virtual void Calculate()
	{
		string[] lines = GetComponent<TextMesh>().text.Split('\n');
		int longest = 0;
		foreach(string line in lines)
			longest = Mathf.Max(longest, line.Length);
		frame.transform.localScale = new Vector3(longest * charWidth + 2f * margin, lines.Length * lineHeight + 2f * margin, 1f);
		frame.SendMessage("Calculate");
	}
}
