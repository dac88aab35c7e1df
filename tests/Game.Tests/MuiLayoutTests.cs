using UnityEngine;
using Xunit;

/// <summary>
/// The menu kit's layout: texts broken to a panel's width, backgrounds that keep their frame when
/// sized, a frame fitted to a text, and a list fitted to a narrow screen.
/// </summary>
public class MuiLayoutTests : EngineTest
{
	[Fact]
	public void ATextBreaksAtSpacesToItsWidthAndKeepsItsOwnLines()
	{
		var breaker = Text("Text", null).gameObject.AddComponent<MUI_LineBreak>();
		breaker.width = 2f; // ten characters at 0.2
		TextMesh text = breaker.GetComponent<TextMesh>();
		text.text = "#Commander\nShort.\nFly to the portal and jump, pilot.\nAn_overlong_word here";
		breaker.BreakNow();
		Assert.Equal("#Commander\nShort.\nFly to the\nportal and\njump,\npilot.\nAn_overlon\ng_word\nhere", text.text);

		// At twice the size a line holds half as many characters.
		breaker.transform.localScale = new Vector3(2f, 2f, 2f);
		text.text = "ab cd ef gh";
		breaker.BreakNow();
		Assert.Equal("ab cd\nef gh", text.text);

		// With no spaces between words (Chinese) a line breaks anywhere.
		MUI_data.lineBreak = false;
		try
		{
			text.text = "ab cdefgh";
			breaker.BreakNow();
			Assert.Equal("ab cd\nefgh", text.text);
		}
		finally { MUI_data.lineBreak = true; }
	}

	[Fact]
	public void ABackgroundKeepsItsFrameWidthAtAnySize()
	{
		var background = Obj("Background", null).AddComponent<MUI_Background>();
		background.border = 0.1f;
		background.transform.localScale = new Vector3(4f, 1f, 1f);
		background.Calculate();
		Vector3[] v = background.GetComponent<MeshFilter>().mesh.vertices;
		Assert.Equal(16, v.Length);
		Assert.Equal(54, background.GetComponent<MeshFilter>().mesh.triangles.Length);
		// The frame's inner lines lie border inside the edges, in world units.
		Assert.Equal(0.1f, (v[1].x - v[0].x) * 4f, 4);
		Assert.Equal(0.1f, (v[4].y - v[0].y) * 1f, 4);

		background.transform.localScale = new Vector3(4f, 2.5f, 1f);
		background.Calculate();
		v = background.GetComponent<MeshFilter>().mesh.vertices;
		Assert.Equal(0.1f, (v[4].y - v[0].y) * 2.5f, 4);
		Assert.Equal(0.5f, v[15].y);
	}

	[Fact]
	public void AFrameFitsTheTextBehindWhichItStands()
	{
		TextMesh name = Text("Name", null);
		GameObject frame = Obj("Frame", name.gameObject);
		frame.AddComponent<MUI_Background>();
		var fit = name.gameObject.AddComponent<MUI_TextFrame>();
		fit.frame = frame;
		name.text = "Fighter";
		name.gameObject.SendMessage("Calculate");
		Assert.Equal(7 * 0.2f + 0.2f, frame.transform.localScale.x, 4);
		name.text = "Destroyer\nAchilles";
		name.gameObject.SendMessage("Calculate");
		Assert.Equal(9 * 0.2f + 0.2f, frame.transform.localScale.x, 4);
		Assert.Equal(2 * 0.3f + 0.2f, frame.transform.localScale.y, 4);
		Assert.Equal(16, frame.GetComponent<MeshFilter>().mesh.vertices.Length);
	}

	[Fact]
	public void AListShrinksOnAScreenNarrowerThanTheMenu()
	{
		Player.SetVRMode(false); // the flat screen: in VR the scaler removes itself
		GameObject items = Obj("Items", null);
		items.AddComponent<MUI_setup_Scaler>();
		Engine.Frames(1);
		Assert.Equal(Vector3.one, items.transform.localScale); // 16:9, as the menu was laid out
		Screen.width = 1024;
		Screen.height = 768;
		try
		{
			items.transform.localScale = Vector3.one; // the list lays its rows out at scale 1
			items.SendMessage("UpdateScale");
			Assert.Equal(0.75f, items.transform.localScale.y, 4);
			items.SendMessage("UpdateScale"); // again: the same size, not smaller
			Assert.Equal(0.75f, items.transform.localScale.x, 4);
		}
		finally { Screen.width = 1920; Screen.height = 1080; }
	}
}
