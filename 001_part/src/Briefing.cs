/*
 * Shows a translated mission briefing in pages of maxLines lines. SetTextInternal has a
 * line-breaking component wrap the whole text, splits it into lines and shows the first page.
 * ShowLines then builds each page from lineToShow, moves lineToShow past it and picks which next,
 * previous or close button appears.
 */
using UnityEngine;

[System.Serializable]
public class Briefing : MonoBehaviour {
	public GameObject buttonClose;
	public GameObject[] buttonNext;
	public GameObject[] buttonPrev;

	public TextMesh text;
	public TextMesh checkpointText;
	private int nextIndex;
	private int prevIndex;

	private int maxLines = 10;
	private string[] lines;
	private int lineToShow;
	private int previouseLine;

	public void Prepare(){
		SetTextInternal("tBriefing"+MissionSelect.GetMissionNumber(Profile.currentMissionIndex));
		if(MissionCheckpoint.HasCheckpoint()) {
			if(MissionCheckpoint.HasCurrentMission()) {
				checkpointText.text = Trl.Get("tMissionCP");
			} else checkpointText.text = Trl.Get("tMissionCPDiscard");
		}
		else checkpointText.gameObject.SetActive(false);
	}

	public void CloseNow(){
		gameObject.SetActive(false);
	}

	private void SetTextInternal(string t) {
			buttonClose.SetActive(false);
			foreach(GameObject button in buttonNext) button.SetActive(false);
			foreach(GameObject button in buttonPrev) button.SetActive(false);

			t = Trl.Get(t);

			//Adjust text
			text.text = t;
			
			//BadWay of breaking line break
			Quaternion rot = text.transform.rotation;
			// Rotation is identity only while BreakNow runs, and the wrapped text is read back
			// from the TextMesh.
			text.transform.rotation = Quaternion.identity;
			text.gameObject.SendMessage("BreakNow");
			text.transform.rotation = rot;
			t = text.text;
		
			//Cut lines
			lines = t.Split("\n"[0]);
			lineToShow = 0;
			
			ShowLines();
	}

	private void ShowLines(){
		string finalText = string.Empty;
		int limit = lineToShow + maxLines;
		int start = lineToShow;
		// With 25 lines, pages cover 0-9, 10-19 and 20-24; on the third page previouseLine is 10,
		// so Previous returns to the second, and close appears once lineToShow reaches 25.
		previouseLine = start - maxLines;

		for(int i = lineToShow; i < lines.Length && i < limit; i++) {
			if(i != start) finalText += "\n";
			finalText += lines[i];
			lineToShow++;
		}

		text.text = finalText;

		// Each call hides the current next and previous buttons and moves both indices one step
		// around their arrays, so pages use the buttons in turn.
		buttonNext[nextIndex].SetActive(false);
		nextIndex = (nextIndex + 1) % buttonNext.Length;
		buttonPrev[prevIndex].SetActive(false);
		prevIndex = (prevIndex + 1) % buttonPrev.Length;

		// Next appears while lines remain; otherwise close is offered.
		if(lineToShow < lines.Length) {
			buttonNext[nextIndex].SetActive(true);
		} else {
			buttonClose.SetActive(true);
		}

		if(lineToShow > maxLines) buttonPrev[prevIndex].SetActive(true);
	}

	public void Next() {
		if(lineToShow < lines.Length) ShowLines();
		else CloseNow();
	}

	/// <summary>
	/// Steps back one page: previouseLine holds the start of the page before the one shown.
	/// </summary>
	public void Previous() {
		buttonClose.SetActive(false);
		lineToShow = previouseLine;
		ShowLines();
	}
}
