/*
 * Shows one firmware choice button in one of three states (switchable, already chosen or locked)
 * and forwards a switch to UpgradePanel with this button's type and level.
 */
using NorriLix;
using UnityEngine;
using UnityEngine.UI;

public class FirmeareButtonSwitch : MonoBehaviour
{
    public Button switchBt;
    public Image switchImg;
    public Text UnlockLv;
    public Sprite correctSpr;
    public Sprite switchSpr;
    public Sprite lockSpr;

    public int lvUnlock;
    public string typeButton;
    public int level;

    private bool isCorrect = false;

    string unlockStrKey = "UnlockLvFirmware";

    public void SetUIButtonSwitch()
    {
        switchBt.interactable = true;
        switchImg.sprite = switchSpr;
        // The sprites can differ in size, so the image is resized to each new sprite.
        switchImg.SetNativeSize();
        isCorrect = false;
        UnlockLv.text = string.Empty;
    }

    public void SetUIButtonCorrect()
    {
        switchBt.interactable = false;
        switchImg.sprite = correctSpr;
        switchImg.SetNativeSize();
        isCorrect = true;
        UnlockLv.text = string.Empty;
    }

    public void SetUIButtonLock()
    {
        switchBt.interactable = false;
        switchImg.sprite = lockSpr;
        switchImg.SetNativeSize();
        UnlockLv.text = TextManager.GetText(unlockStrKey) + " " + lvUnlock;
    }

    public void SwitchItem()
    {
        // isCorrect blocks a repeat switch once this choice is active; it is set here as well as
        // by SetUIButtonCorrect.
        if (isCorrect) return;
        UpgradePanel.Instance.SwitchItem(typeButton, level);
        isCorrect = true;
    }
}
