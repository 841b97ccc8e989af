/*
 * When eventTap is set, each frame keeps the button disabled while the special manager's current
 * tap is TAP, and enabled otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableButtonScript : MonoBehaviour {
    Button bt;
    public bool eventTap;

    void Start() {
        bt = GetComponent<Button>();
    }

    void Update() {
        if (eventTap) {
            if (SpecialManager.Instance.currentTap == SpecialType.TAP) {
                // The check first means the property is written only when its state changes.
                if (bt.interactable) {
                    bt.interactable = false;
                }
            }
            else {
                if (!bt.interactable) {
                    bt.interactable = true;
                }
            }
        }
    }
}
