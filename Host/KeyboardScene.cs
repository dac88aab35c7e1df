// The main menu's on-screen keyboard (MUI_ScreenKeyboard) and a text field of the main screen that
// opens it. Each key is a button named by the key it types (the names that MUI_ScreenKeyboard looks
// up), whose click calls OnKeyPressed with that name; Cancel closes the keyboard without handing
// the text back.
using UnityEngine;

static partial class Scenes
{
	static void ScreenKeyboard(MainMenu menu, GameObject camera)
	{
		var keyboard = Make.Add<MUI_ScreenKeyboard>("ScreenKeyboard", camera, false);
		GameObject k = keyboard.gameObject;
		keyboard.inputLabel = Make.Text("Label", k);
		keyboard.inputText = Make.Text("Input", k).gameObject.AddComponent<MUI_InputText>();
		keyboard.hideShowWindows = new GameObject[0];
		foreach (char c in "qwertyuiopasdfghjklzxcvbnm@ .") Key(Make.Text(c.ToString(), k).gameObject, k, "OnKeyPressed", c.ToString());
		GameObject shift = Key(Make.Obj("SHIFT", k), k, "OnKeyPressed", "SHIFT");
		Make.Text("Text", shift);
		Make.Obj("Icon", shift);
		Key(Make.Text("SYMBOLS", k).gameObject, k, "OnKeyPressed", "SYMBOLS");
		Key(Make.Obj("BACKSPACE", k), k, "OnKeyPressed", "BACKSPACE");
		Key(Make.Obj("ENTER", k), k, "OnKeyPressed", "ENTER");
		Key(Make.Obj("Cancel", k), k, "CancelKeyboard", null);

		var field = Make.Text("TextField", menu.mainScreen.transform.Find("Anchor Center").gameObject).gameObject.AddComponent<MUI_InputText>();
		field.screenKeyboard = keyboard;
		field.label = "Text";
		field.hideScreen = menu.mainScreen;
	}

	static GameObject Key(GameObject key, GameObject keyboard, string function, string param)
	{
		var click = key.AddComponent<MUI_click_CallFunction_str>();
		click.target = keyboard;
		click.function = function;
		click.SetParam(param);
		return key;
	}
}
