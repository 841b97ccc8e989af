/*
 * Shows the tap-event popup in two modes: SetUI with the skip and start buttons, and SetUIForShop
 * with the purchase buttons instead. Both modes fill the title and description from localised
 * templates, register the popup with CanvasManager as PageType.TapEvent and raise the Animator's
 * Show flag. The skip and start handlers hide it again and pass the choice to SpecialManager.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PopupSpecialClick : MonoBehaviour
{
    public Image picture;
    public Text toppic;
    public Text description;
    public GameObject buttonGroup;
    public GameObject buttonIAPGroup;

    private string toppicStr = "[x] X Tap";
    private string descriptionStr = "You will receive [x] TIMES your current Per Tap value for the next [y] seconds!";

    public Animator anim;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetUI(int amount, int time)
    {
        PopupShow();

        // Placeholders are replaced after GetText, so the English template is the lookup key and
        // translations must keep [x] and [y]. Example: amount 3 and time 20 give "3 X Tap" and a
        // description reading "3 TIMES ... next 20 seconds!".
        toppic.text = TextManager.GetText(toppicStr).Replace("[x]", amount + string.Empty).Replace("[y]", time + string.Empty);
        description.text = TextManager.GetText(descriptionStr).Replace("[x]", amount + string.Empty).Replace("[y]", time + string.Empty);
        if (!buttonGroup.activeSelf)
        {
            buttonGroup.SetActive(true);
        }
        if (buttonIAPGroup.activeSelf)
        {
            buttonIAPGroup.SetActive(false);
        }
    }

    private void PopupHide()
    {
        Singleton<CanvasManager>.Instance.ClosePopup(PageType.TapEvent);
        anim.SetBool("Show", false);
    }

    private void PopupShow()
    {
        Singleton<CanvasManager>.Instance.OpenPopup(PageType.TapEvent);
        anim.SetBool("Show", true);
    }

    public void SkipEventTap()
    {
        PopupHide();
        Singleton<SpecialManager>.Instance.SkipForPopup();
    }

    public void StartEventTap()
    {
        PopupHide();
        Singleton<SpecialManager>.Instance.StartTapForPopUp();
        Singleton<AnimationController>.Instance.SkipTalk();
    }

    internal void SetUIForShop(int _amount, int _time)
    {
        PopupShow();

        toppic.text = TextManager.GetText(toppicStr).Replace("[x]", _amount + string.Empty).Replace("[y]", _time + string.Empty);
        description.text = TextManager.GetText(descriptionStr).Replace("[x]", _amount + string.Empty).Replace("[y]", _time + string.Empty);
        // Enabled unconditionally, whereas SetUI only toggles a group when its state differs.
        buttonIAPGroup.SetActive(true);
        if (buttonGroup.activeSelf)
        {
            buttonGroup.SetActive(false);
        }
    }
}
