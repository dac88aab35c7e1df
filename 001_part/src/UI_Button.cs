/*
 * Performs a menu action when an ExecuteCommand message arrives; UI_Interface sends this after the
 * gaze cursor dwells on the button. It either loads a scene by build index, or asks the
 * grandparent interface to switch screens and sends the command to commandObject. At most one
 * parameter goes with the command, chosen by the first paramType flag that is set. After the
 * command it turns its own checkbox on and sends CheckboxOff to each listed radio button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public partial class UI_Button : MonoBehaviour {
    public GameObject transitionScreen;
    public GameObject commandObject;
    public string command;
    public bool paramTypeInt;
    public bool paramTypeFloat;
    public bool paramTypeString;
    public bool paramTypeObject;

    public int paramInt;
    public float paramFloat;
    public string paramString;
    public GameObject paramObject;
    public GameObject[] radioButtons;
    public GameObject checkbox;
    public bool checkboxOn;

    public bool loadScene;
    public int sceneNum;

    GameObject UI_interface;

    public UI_Button() {command = "execute"; paramString = string.Empty;}

    public virtual void Start() {
        // The grandparent is taken as the interface object, so the button must sit two levels
        // under it, as in Interface/Screen/Button.
        UI_interface = transform.parent.parent.gameObject;

        if(checkbox) {
            if(checkboxOn)
                CheckboxOn();
            else
                CheckboxOff();
        }
    }

    public virtual void ExecuteCommand() {
        if(loadScene) {
            SceneManager.LoadScene(this.sceneNum);
        }
        else {

	        if(transitionScreen)
	        	UI_interface.SendMessage("TransitionTo",transitionScreen);

            // Without a command object the screen transition still happens, but no command,
            // checkbox or radio update follows.
            if(!(commandObject))
		        return;

            // The flags are checked in the order int, float, string, object, and only the first
            // one set is used.
            if (paramTypeInt)
                commandObject.SendMessage(this.command, this.paramInt);
            else if (paramTypeFloat)
                commandObject.SendMessage(this.command, this.paramFloat);
            else if (paramTypeString)
                commandObject.SendMessage(this.command, this.paramString);
            else if (paramTypeObject)
                commandObject.SendMessage(this.command, this.paramObject);
            else
                commandObject.SendMessage(this.command);

            if (checkbox)
                CheckboxOn();

            // SendMessage requires a receiver by default, so each radio button object should
            // handle CheckboxOff.
            if(radioButtons.Length > 0) {
                for(int i = 0; i < radioButtons.Length; ++i) {
                    radioButtons[i].SendMessage("CheckboxOff");
                }
            }
        }
    }
    public virtual void Update() {
    }
}
