/*
 * Plays a reveal for an unlocked decoration. Open runs a show animation and flashes random
 * decoration sprites, then settles on the named decoration with a reward sound, localized text and
 * the OK button. Close plays the hide animation and reloads the level one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupDecorateScript : Singleton<PopupDecorateScript>
{
    Animator anim;
    public Image showImg;
    public Text detailText;
    public Button okBT;
    /// <summary>
    /// The localized text for this key has its "[item]" placeholder replaced with the decoration's
    /// localized name.
    /// </summary>
    readonly string detailKeyStr = "UnlockedDecorateDetail";

    void Start()
    {
        anim = GetComponent<Animator>();
    }
    public bool Open(string decorationName)
    {
        // A null or empty name starts no reveal and returns false.
        if (string.IsNullOrEmpty(decorationName))
        {
            return false;
        }
        StartCoroutine(AnimationOpen(decorationName));
        return true;
    }

    IEnumerator AnimationOpen(string decorationName)
    {
        showImg.sprite = null;
        detailText.text = string.Empty;
        anim.SetTrigger("Show");
        // The OK button stays hidden until the final decoration is shown.
        okBT.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        int cnt = 0;
        // Flashes 25 sprites, 0.2 s apart, so the roll lasts about 5 s after the 1 s opening wait.
        while (cnt < 25)
        {
            SoundController.Instance.PlaySFX(SFXType.Tap);
            showImg.sprite = SpriteDataManager.Instance.RandomDecoration();
            cnt++;
            yield return new WaitForSeconds(0.2f);
        }
        Sprite spr = SpriteDataManager.Instance.GetDecorationSprByName(decorationName);
        SoundController.Instance.PlaySFX(SFXType.Reward);
        showImg.sprite = spr;
        string itemName = TextManager.GetText(decorationName);
        string detail = TextManager.GetText(detailKeyStr);
        detailText.text = detail.Replace("[item]", itemName);
        okBT.gameObject.SetActive(true);
    }
    public void Close()
    {
        anim.SetTrigger("Hide");
        // Invoke finds the method by its name string, so renaming InvokeLoadSceneAgain silently
        // stops the reload.
        Invoke("InvokeLoadSceneAgain", 1f);
    }
    void InvokeLoadSceneAgain()
    {
        RenovatePanelController.Instance.LoadLevelAgain();
    }
}
