/*
 * Shows or hides this object's renderer, and optionally its first child, depending on whether an
 * upgrade is owned: an owned upgrade gives visible, and a missing one gives its opposite. The
 * check runs in Start, and CheckUpgrade can be called again later.
 */
using UnityEngine;

[System.Serializable]
public class WhenUpgrade : MonoBehaviour {
    public PlayerUpgrade.upgradeFlags upgrade;
    public bool visible;
    public bool hideChildren;

    public WhenUpgrade() {upgrade = PlayerUpgrade.upgradeFlags.num; visible = true;}

    public virtual void Start() {CheckUpgrade();}

    public virtual void CheckUpgrade() {
	    // Any nonzero upgrade value counts as owned.
	    if(PlayerUpgrade.GetUpgrade(((int)(upgrade))) != 0) {
		    ((Renderer)GetComponent(typeof(Renderer))).enabled = visible;
            if (hideChildren)
                transform.GetChild(0).gameObject.SetActive(visible);
        }
		else {
		    ((Renderer)GetComponent(typeof(Renderer))).enabled = !visible;
            if (hideChildren)
                transform.GetChild(0).gameObject.SetActive(!visible);
        }
    }
}
