/*
 * Briefly locks a button after a press: Delay greys and disables it, and Invoke restores it after
 * delayTime seconds, or 0.25 if unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class DelayButton : MonoBehaviour {
    Button bt;
    public float delayTime;

    void Start() {
        bt = GetComponent<Button>();
        if (delayTime == 0) {
            delayTime = 0.25f;
        }
    }

    void Update() {

    }

    public void Delay() {
        // An object named Back_Button is left untouched while the browser's back flag is false.
        if (BrowserController.Instance.isActButtonBack == false && this.gameObject.name == "Back_Button") return;
        bt.interactable = false;
        bt.image.color = Color.gray;
        Invoke("EnabledButton", delayTime);
    }

    void EnabledButton() {
        bt.interactable = true;
        bt.image.color = Color.white;
    }
}
