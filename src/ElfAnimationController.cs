/*
 * Toggles two elf characters and their console animators. The Mana methods pair elfBoy with the
 * upgrade switcher's mana console list, and the Mani methods pair elfGirl with its mani console
 * list. Enabling shows the elf and sets each console's Work flag to true. Disabling hides the elf
 * and clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElfAnimationController : Singleton<ElfAnimationController> {
    public Animator elfBoy;
    public Animator elfGirl;
    public Animator keyboardElfB;
    public Animator keyboardElfG;

    void Start() {

    }

    void Update() {

    }

    public void ElfManaEnable() {
        // Returns early if the elf is already shown, so the consoles are set only when the elf
        // goes from hidden to shown.
        if (elfBoy.gameObject.activeSelf) {
            return;
        }
        else {
            elfBoy.gameObject.SetActive(true);
            foreach(Animator a in ImageSwitchForUpgrade.Instance.manaConsoleList) {
                a.SetBool("Work", true);
            }
        }
    }

    public void ElfManaDisble() {
        elfBoy.gameObject.SetActive(false);
        foreach (Animator a in ImageSwitchForUpgrade.Instance.manaConsoleList) {
            a.SetBool("Work", false);
        }
    }

    public void ElfManiEnable() {
        if (elfGirl.gameObject.activeSelf) {
            return;
        }
        else {
            elfGirl.gameObject.SetActive(true);
            foreach (Animator a in ImageSwitchForUpgrade.Instance.maniConsoleList) {
                a.SetBool("Work", true);
            }
        }
    }

    public void ElfManiDisble() {
        elfGirl.gameObject.SetActive(false);
        foreach (Animator a in ImageSwitchForUpgrade.Instance.maniConsoleList) {
            a.SetBool("Work", false);
        }
    }
}
