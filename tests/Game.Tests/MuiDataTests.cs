/*
 * Tests for the menu kit's static settings store, MUI_data: saved values survive an Engine.Reset,
 * unsaved ones do not, first-start defaults apply and sliders clamp to the range 0 to 1. The
 * checkbox and slider components show the current setting when activated and write it back on a
 * Click or MoveSlider message. The on-screen keyboard test builds a key per character, each
 * forwarding its click to the keyboard root, then checks that the typed text returns to the field
 * given to Show.
 */
using UnityEngine;
using Xunit;

/// <summary>The menu kit's settings (MUI_data) and its on-screen keyboard typing into MUI_InputText.</summary>
public class MuiDataTests : EngineTest
{
    [Fact]
    public void SavedSettingsSurviveARestartAndUnsavedOnesDoNot()
    {
        MUI_data.SetFloat(eSettingsSlider.sfx, 0.3f);
        MUI_data.SetFloat(eSettingsSlider.Sensitivity, 0.6f);
        MUI_data.Save();
        MUI_data.SetFloat(eSettingsSlider.sfx, 0.9f);   // changed after the save: lost on restart

        // Reset reloads from the data folder, so only the values written by Save come back: sfx
        // returns to 0.3, not the unsaved 0.9.
        Engine.Reset(dataFolder);

        Assert.Equal(0.3f, MUI_data.GetFloat(eSettingsSlider.sfx));
        Assert.Equal(0.6f, MUI_data.GetFloat(eSettingsSlider.Sensitivity));
    }

    [Fact]
    public void FirstStartGivesTheDefaults()
    {
        Assert.Equal(1f, MUI_data.GetFloat(eSettingsSlider.sfx));
        Assert.Equal(1f, MUI_data.GetFloat(eSettingsSlider.Sensitivity));
        Assert.False(MUI_data.Get(eSettingsCheck.inverseV));
        Assert.True(MUI_data.Get(eSettingsCheck.headBarrelRoll));
        Assert.Equal("Vertical", MUI_data.GetAxis(eSettingsAxes.pitch));
        Assert.Equal("Horizontal", MUI_data.GetAxis(eSettingsAxes.yaw));
        Assert.Equal(KeyCode.JoystickButton0, MUI_data.GetButton(eSettingsButtons.firePrimary));
    }

    [Fact]
    public void SlidersStayWithinZeroToOne()
    {
        // Out-of-range values clamp to the nearest end: 1.5 becomes 1 and -0.5 becomes 0.
        MUI_data.SetFloat(eSettingsSlider.audioMusicVol, 1.5f);
        Assert.Equal(1f, MUI_data.GetFloat(eSettingsSlider.audioMusicVol));
        MUI_data.SetFloat(eSettingsSlider.audioMusicVol, -0.5f);
        Assert.Equal(0f, MUI_data.GetFloat(eSettingsSlider.audioMusicVol));
    }

    [Fact]
    public void ACheckboxAndASliderShowTheSettingsAndSetThemOnAClickAndADrag()
    {
        // Both objects start inactive so that tick, handle and text are assigned before activation
        // reads the settings into them.
        var box = Obj("handsLeft", null, false).AddComponent<MUI_Checkbox>();
        box.tick = Obj("Tick", box.gameObject);
        var slider = Obj("audioMusicVol", null, false).AddComponent<MUI_Slider>();
        slider.handle = Obj("Handle", slider.gameObject).transform;
        slider.text = Text("Value", slider.gameObject);
        slider.transform.position = new Vector3(10f, 0f, 0f);
        box.gameObject.SetActive(true);
        slider.gameObject.SetActive(true);
        Assert.False(box.tick.activeSelf);
        // Activation shows the current settings: handsLeft is unticked and the music volume reads
        // 50%.
        Assert.Equal("50%", slider.text.text);

        box.gameObject.SendMessage("Click");
        // The hit is 0.3 left of the slider's centre at x 10, so the handle goes to local x -0.3
        // and the value to 0.2, as a unit-wide track centred on the slider gives.
        MUI_Input_Multi.MUIHitPoint = new Vector3(9.7f, 1f, 0f); // dragged to 0.2 of the track
        slider.gameObject.SendMessage("MoveSlider");

        Assert.True(MUI_data.Get(eSettingsCheck.handsLeft) && box.tick.activeSelf);
        Assert.Equal(0.2f, MUI_data.GetFloat(eSettingsSlider.audioMusicVol), 3);
        Assert.Equal(-0.3f, slider.handle.localPosition.x, 3);
        Assert.Equal("20%", slider.text.text);
    }

    [Fact]
    public void ScreenKeyboardTypesShiftsDeletesAndHandsTheTextBack()
    {
        var root = new GameObject("Keyboard");
        root.SetActive(false);
        foreach (char c in "qwertyuiopasdfghjklzxcvbnm@ .")
            AddKey(root, c.ToString()).AddComponent<TextMesh>();
        var shift = AddKey(root, "SHIFT");
        new GameObject("label").AddComponent<TextMesh>().transform.parent = shift.transform;
        new GameObject("icon").transform.parent = shift.transform;
        AddKey(root, "SYMBOLS").AddComponent<TextMesh>();
        AddKey(root, "BACKSPACE");
        AddKey(root, "ENTER");
        var field = new GameObject("Field");
        field.transform.parent = root.transform;
        var fieldText = field.AddComponent<TextMesh>();
        var keyboard = root.AddComponent<MUI_ScreenKeyboard>();
        keyboard.inputText = field.AddComponent<MUI_InputText>();
        keyboard.hideShowWindows = new GameObject[0];

        var nameField = new GameObject("Name").AddComponent<MUI_InputText>();
        nameField.text = "x";
        keyboard.Show(nameField, "Name", null);
        Assert.Equal("x", fieldText.text);

        // Trace from "x": BACKSPACE leaves "", h and i give "hi", SHIFT then a gives "hiA",
        // BACKSPACE gives "hi", a second SHIFT turns it off, o gives "hio", and q on the symbols
        // layout gives 1.
        foreach (string key in new[] { "BACKSPACE", "h", "i", "SHIFT", "a", "BACKSPACE", "SHIFT", "o", "SYMBOLS", "q" })
            Press(root, key);
        Assert.Equal("hio1", fieldText.text);

        Press(root, "ENTER");
        Assert.Equal("hio1", nameField.text);
        Assert.False(root.activeSelf);
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// The key's name is both the name Press looks up and the parameter passed to OnKeyPressed.
    /// </summary>
    static GameObject AddKey(GameObject keyboard, string name)
    {
        var key = new GameObject(name);
        key.transform.parent = keyboard.transform;
        var click = key.AddComponent<MUI_click_CallFunction_str>();
        click.target = keyboard;
        click.function = "OnKeyPressed";
        click.SetParam(name);
        return key;
    }

    static void Press(GameObject keyboard, string key)
    {
        // Transform.Find matches direct children by name, so every key must sit directly under the
        // keyboard root.
        keyboard.transform.Find(key).gameObject.SendMessage("Click");
    }
}
