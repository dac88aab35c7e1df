/*
 * Drives a gaze cursor for a world-space menu. The cursor is shown only while the camera pitch
 * lies in a downward or an upward band. While it is shown, a 30-unit ray from the cursor fills a
 * dwell value on the same Button-tagged object, and reaching 0.99 sends ExecuteCommand to it.
 * LateUpdate places the cursor 1.8 units ahead of the camera and scales its inner part with the
 * fill.
 */
using UnityEngine;

[System.Serializable]
public class UI_Interface : MonoBehaviour {
    public GameObject   activeScreen;
    public Transform    pCamera;
    public GameObject   pCursor;
    public GameObject   pCursorInner;
    public float cursorActivateTime;
    public float cursorTopAngle;
    public float cursorBottomAngle;

    bool cursorActive;

    GameObject pButton;
    float fButtonFill;

    public UI_Interface() {
        cursorActivateTime = 2.0f;
        cursorTopAngle = 60.0f;
        cursorBottomAngle = 30.0f;
    }

    public virtual void Start() {
        // Turns seconds into a fill rate: the default of 2 s gives 0.5 per second, so a held gaze
        // fires after about 1.98 s.
        cursorActivateTime = 1.0f / cursorActivateTime;

        activeScreen.SetActive(true);
        activeScreen.SendMessage("Activate");
    }

    public virtual void HitButton() {
        RaycastHit hit = default(RaycastHit);

        if(Physics.Raycast(pCursor.transform.position, pCursor.transform.forward, out hit, 30.0f)) {
            if(hit.transform.tag == "Button") {
                if(hit.transform.gameObject == pButton) {
                    fButtonFill += Time.deltaTime * cursorActivateTime;
                }
                else {
                    pButton = hit.transform.gameObject;
                    fButtonFill = 0;
                }
            }
            else {
                // Looking at a non-button or at nothing resets the fill but keeps pButton.
                fButtonFill = 0;
            }
        }
        else {
            fButtonFill = 0;
        }
    }
    public virtual void Update() {
        CheckCursorActivation();
        if(cursorActive) {
            HitButton();

            if(fButtonFill > .99f) {
                fButtonFill = 0;

                if(pButton)
                    pButton.SendMessage("ExecuteCommand");
            }
        }
    }

    public virtual void CheckCursorActivation() {
        float xAngle = pCamera.eulerAngles.x;

        // eulerAngles.x runs from 0 to 360, with looking down giving small values and looking up
        // giving values near 360; with the defaults the cursor shows for 30 to 90 down or 270 to
        // 300.
        if(xAngle < 90 && xAngle > cursorBottomAngle)
            cursorActive = true;
        else if(xAngle > 270 && xAngle < (360-cursorTopAngle))
            cursorActive = true;
        else
            cursorActive = false;

        pCursor.SetActive(cursorActive);
    }

    public virtual void TransitionTo(GameObject screen) {
        if(screen != activeScreen) {
            // The old screen is only told to deactivate, and UI_Screen disables itself after it
            // shrinks.
            activeScreen.SendMessage("Deactivate");
            this.activeScreen = screen;
            activeScreen.SetActive(true);
            activeScreen.SendMessage("Activate");
        }
    }

    public virtual void LateUpdate() {
        if(cursorActive) {
            pCursor.transform.rotation = pCamera.rotation;
            pCursor.transform.position = pCamera.position + (pCamera.forward * 1.8f);

            float scale = 0.1f+ fButtonFill;
            pCursorInner.transform.localScale = new Vector3(scale, scale, scale);
        }
    }
}
