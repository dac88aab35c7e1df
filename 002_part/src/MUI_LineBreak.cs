using UnityEngine;

/// <summary>
/// Breaks the text of its TextMesh into lines that fit the panel's width (BreakNow, which the
/// console and the briefing send before they cut the text into pages). A line holds as many
/// characters as fit in width at charWidth each, at the text's scale; the text's own line breaks
/// stay. Lines break at spaces, or anywhere when MUI_data.lineBreak is off (Chinese has no spaces);
/// a word longer than a line is cut.
/// </summary>
[System.Serializable]
public class MUI_LineBreak : MonoBehaviour
{
	/// <summary>
	/// The panel's width, in world units.
	/// </summary>
	public float width = 10f;

	/// <summary>
	/// The width of one character at scale 1, in world units.
	/// </summary>
	public float charWidth = 0.2f;

	public virtual void BreakNow()
	{
		TextMesh textMesh = GetComponent<TextMesh>();
		int max = Mathf.Max(1, (int)(width / (charWidth * Mathf.Abs(transform.lossyScale.x)) + 0.001f));
		string[] lines = textMesh.text.Split('\n');
		for(int i = 0; i < lines.Length; i++)
			lines[i] = Break(lines[i], max);
		textMesh.text = string.Join("\n", lines);
	}

	/// <summary>
	/// One line broken into lines of at most max characters.
	/// </summary>
	public static string Break(string line, int max)
	{
		if(line.Length <= max)
			return line;
		if(!MUI_data.lineBreak)
			return Cut(line, max);
		string result = string.Empty;
		string current = string.Empty;
		foreach(string word in line.Split(' '))
		{
			if(word.Length == 0)
				continue;
			if(current.Length > 0 && current.Length + 1 + word.Length <= max)
			{
				current += " " + word;
				continue;
			}
			if(current.Length > 0)
				result += current + "\n";
			// A word longer than a line fills whole lines; its rest starts the next one.
			current = word;
			while(current.Length > max)
			{
				result += current.Substring(0, max) + "\n";
				current = current.Substring(max);
			}
		}
		return result + current;
	}

	static string Cut(string line, int max)
	{
		string result = line.Substring(0, max);
		for(int at = max; at < line.Length; at += max)
			result += "\n" + line.Substring(at, Mathf.Min(max, line.Length - at));
		return result;
	}
}
