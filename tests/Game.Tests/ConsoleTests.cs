using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Console and messages (job 17): the ship's console pages a text under its speaker's name and ends
/// with Close or a yes/no answer, the message line hides after its time, the text box pages its
/// lines, and the capture fills its bar.
/// </summary>
public class ConsoleTests : EngineTest
{
	static string Lines(int from, int to)
	{
		var lines = new string[to - from + 1];
		for (int i = from; i <= to; i++) lines[i - from] = "line " + i;
		return string.Join("\n", lines);
	}

	[Fact]
	public void TheConsolePagesATextUnderEachSpeakerAndEndsWithCloseOrAYesNoAnswer()
	{
		ShipConsole console = ShipConsoleScreen();
		Assert.False(ShipConsole.IsVisible());

		// A speaker and eleven lines: ten on the first page, the last one alone on the second.
		ShipConsole.Show("#Commander\n" + Lines(1, 11));
		Assert.Equal(("Commander", Lines(1, 10)), (console.textName.text, console.text.text));
		Assert.True(console.buttonNext[1].activeSelf && !console.buttonClose.activeSelf);
		console.Next();
		Assert.Equal("line 11", console.text.text);
		Assert.True(console.buttonClose.activeSelf && !console.buttonNext[0].activeSelf && !console.buttonNext[1].activeSelf);
		console.Next(); // a stray Next on the last page closes, as Close does
		Assert.False(ShipConsole.IsVisible());

		// A second speaker's line starts a page of its own.
		ShipConsole.Show("#Commander\nReport.\n#Pilot\nRoger.");
		Assert.Equal(("Commander", "Report."), (console.textName.text, console.text.text));
		console.Next();
		Assert.Equal(("Pilot", "Roger."), (console.textName.text, console.text.text));
		Assert.True(console.buttonClose.activeSelf);

		ShipConsole.ShowYesNo("#Commander\nRecruit him?");
		Assert.True(console.buttonYes.activeSelf && console.buttonNo.activeSelf && !console.buttonClose.activeSelf);
		console.CloseYes();
		Assert.True(ShipConsole.yes && !ShipConsole.IsVisible());
		ShipConsole.ShowYesNo("#Commander\nRecruit him?");
		console.CloseNo();
		Assert.False(ShipConsole.yes || ShipConsole.IsVisible());
	}

	[Fact]
	public void TheConsoleBreaksALongLineToItsWidthAndPagesIt()
	{
		ShipConsole console = ShipConsoleScreen();
		string order = string.Join(" ", Enumerable.Range(1, 20).Select(n => "Order " + n + ": keep your shields up and watch the radar."));
		ShipConsole.Show("#Commander\n" + order);
		var shown = new System.Collections.Generic.List<string>();
		int pages = 1;
		for (; console.buttonNext[0].activeSelf || console.buttonNext[1].activeSelf; pages++)
		{
			Assert.Equal(10, console.text.text.Split('\n').Length);
			shown.Add(console.text.text);
			console.Next();
		}
		shown.Add(console.text.text);
		Assert.True(pages >= 3 && console.buttonClose.activeSelf);
		string[] lines = string.Join("\n", shown).Split('\n');
		Assert.All(lines, line => Assert.InRange(line.Length, 1, 50)); // the width of the panel: 10 at 0.2 a character
		Assert.Equal(order, string.Join(" ", lines)); // every word, in order
	}

	[Fact]
	public void TheMessageLineHidesAfterItsTimeAndATextGivenWhileItClosesStays()
	{
		var text = MessageLine().GetComponent<TextMesh>();
		Engine.Run(1f); // it starts hidden
		Assert.False(Message.IsVisible());

		Message.Show("Energy to shields", 3f);
		Engine.Run(2.5f);
		Assert.Equal("Energy to shields", text.text);
		Engine.Run(1.2f); // its time is up, then the half-second close
		Assert.False(Message.IsVisible());
		Assert.Equal("", text.text);

		// Mission_2: the last count, then at once Hide and the next order, while the count still opens.
		Message.Show("Destroy the satellites: 0 left");
		Engine.Frames(1);
		Message.Hide();
		Message.Show("Hyperjump ready");
		Engine.Run(2f);
		Assert.True(Message.IsVisible());
		Assert.Equal("Hyperjump ready", text.text);

		Message.Show("Enemies left:", 4); // a count follows its text
		Engine.Run(1.2f);
		Assert.Equal("Enemies left: 4", text.text);
	}

	[Fact]
	public void TheTextBoxPagesFiveLinesAtATimeAndHidesAfterTheLast()
	{
		Engine.AddResource("TextBox", () =>
		{
			var box = new GameObject("TextBox");
			Text("Text", box);
			Obj("Box", box).AddComponent<MeshRenderer>();
			box.AddComponent<TextBox>();
			return box;
		});
		TextBox.SetText(Lines(1, 6));
		var text = GameObject.Find("TextBox(Clone)/Text").GetComponent<TextMesh>();
		Assert.Equal(Lines(1, 5), text.text);
		GameObject.Find("TextBox(Clone)").SendMessage("Click");
		Assert.Equal("line 6", text.text);
		GameObject.Find("TextBox(Clone)").SendMessage("Click");
		Assert.False(TextBox.IsVisible());
	}

	[Fact]
	public void ACaptureFillsItsBarInAboutTwentySecondsAndPausesWhenStopped()
	{
		GameObject go = Obj("Capture", null, false);
		var capture = go.AddComponent<CaptureSystem>();
		capture.captureText = Text("Text", go);
		capture.progressBar = Obj("Bar", go);
		capture.progressBar.AddComponent<MeshRenderer>();
		go.SetActive(true);
		Engine.Frames(1);

		CaptureSystem.Capture();
		Assert.True(CaptureSystem.IsCapturing() && capture.captureText.gameObject.activeSelf);
		Engine.Run(10f);
		CaptureSystem.StopCapturing(); // the player left the point: the bar keeps its half
		Engine.Run(5f);
		CaptureSystem.Capture();
		Engine.Run(9f);
		Assert.False(CaptureSystem.IsDone());
		Engine.Run(1.5f);
		Assert.True(CaptureSystem.IsDone());
		Assert.False(capture.captureText.gameObject.activeSelf);
	}
}
