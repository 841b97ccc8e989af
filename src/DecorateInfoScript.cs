/*
 * Fills one decoration entry in the renovate list and drives its switch button. SetInfo stores the
 * data, writes the localized texts, loads the sprite by item name, then calls CheckButton. Switch
 * disables the button before passing this entry to the renovate panel.
 */
using UnityEngine;
using UnityEngine.UI;
using NorriLix;

public class DecorateInfoScript : MonoBehaviour {
    public NorriLix.Decoration data;
    [Header("Object")]
    public Image img;
    public Text topicText;
    public Text detailText;
    public Button switchBt;
    public Image switchImg;
    [Header("Sprite")]
    public Sprite correctSpr;
    public Sprite switchSpr;
    public Sprite lockSpr;
    DecorationProfile decoProfile {
        get { return RenovatePanelController.Instance.DecoProfile; }
    }

    public void SetInfo(Decoration _data, string _detail) {
        this.data = _data;
        UpdateText(_detail);
        img.sprite = SpriteDataManager.Instance.GetDecorationSprByName(data.ItemName);
        CheckButton();
    }

    public void CheckButton() {
        // Only an owned but inactive decoration leaves the button clickable. An owned, active one
        // shows the correct sprite, and an unowned one shows the lock.
        if (decoProfile.IsHasId(data.Id)) {
            if (decoProfile.IsActiveId(data.Id)) {
                InActive();
                switchImg.sprite = correctSpr;
            }
            else {
                Active();
                switchImg.sprite = switchSpr;
            }
        }
        else {
            InActive();
            switchImg.sprite = lockSpr;
        }
        // Resizes the image to whichever sprite was just chosen.
        switchImg.SetNativeSize();
    }

    public void Active() {
        switchBt.interactable = true;
    }
    public void InActive() {
        switchBt.interactable = false;
    }

    public void Switch() {
        InActive();
        RenovatePanelController.Instance.SwitchItem(this);
    }

    public void UpdateText(string _detail) {
        topicText.text = TextManager.GetText(data.ItemName);
        // Every "[p]" in the localized detail becomes the gold bonus, so a bonus of 50 turns
        // "+[p]" into "+50".
        detailText.text = TextManager.GetText(_detail).Replace("[p]", data.GoldBonus + string.Empty);
    }
}
