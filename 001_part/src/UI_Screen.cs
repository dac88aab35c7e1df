/*
 * Animates a menu screen: Activate scales it from 0 up to 1 over popUpTime seconds, and Deactivate
 * scales it back to 0 and then disables the object. LateUpdate keeps the screen's yaw equal to the
 * camera's.
 */
using UnityEngine;

[System.Serializable]
public class UI_Screen : MonoBehaviour {
    public float popUpTime;
    public Transform pCamera;
    
    float scale;
    bool isScreenActive;

    public UI_Screen() {
        popUpTime = 0.5f;
        this.isScreenActive = true;
    }

    public virtual void Start() {
        // Converts seconds into a rate: 0.5 s gives 2 per second.
        this.popUpTime = 1 / this.popUpTime;
        UpdateScale();
    }

    public virtual void UpdateScale() {
        this.transform.localScale = new Vector3(this.scale, this.scale, this.scale);
    }

    public virtual void Activate() {
        // Restarts the pop-up from zero even if the screen was partway through shrinking.
        this.scale = 0;
        this.isScreenActive = true;
    }

    public virtual void Deactivate() {
        this.isScreenActive = false;
    }

    public virtual void LateUpdate() {
        if(pCamera) {
            float yAngle = pCamera.eulerAngles.y;
            this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x, yAngle, this.transform.eulerAngles.z);
        }
    }
    public virtual void Update() {
        if(this.isScreenActive) {
            if(this.scale < 1.0f) {
                this.scale += Time.deltaTime * this.popUpTime;

                if(this.scale > 1.0f)
                    this.scale = 1.0f;

                UpdateScale();
            }
        }
        else {
            this.scale -= Time.deltaTime * this.popUpTime;

            if(this.scale < 0) {
                this.scale = 0;
                // Disabling stops Update, so the screen stays hidden until something activates it
                // again.
                this.gameObject.SetActive(false);
            }

            UpdateScale();
        }
    }
}
