using UnityEngine;

public partial class UI_Button {

	/// <summary>
	/// The checkbox object is the tick: shown when on, hidden when off.
	/// </summary>
	public virtual void CheckboxOn() {
		checkboxOn = true;
		if(checkbox)
			checkbox.SetActive(true);
	}

	public virtual void CheckboxOff() {
		checkboxOn = false;
		if(checkbox)
			checkbox.SetActive(false);
	}
}
