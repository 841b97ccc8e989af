/*
 * Runs a news ticker. A coroutine calls IsPlay every 30 seconds, which sets the next message and
 * triggers the ticker animation, and Update clears the trigger once the animation state is
 * reached.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class FlashNew : Singleton<FlashNew>
{
    public Text flashNewText;
    private Animator animFlashNew;
    public List<string> textList = new List<string>();

    public List<int> curTextGem = new List<int>();
    private int maxGem;
    private string idelText = "No news";


    void Start()
    {
        animFlashNew = flashNewText.GetComponent<Animator>();
        StartCoroutine(WaitofTime());
    }

    void Update()
    {
        // Resetting IsPlay once the play state is entered keeps each message to a single pass.
        if (animFlashNew.GetCurrentAnimatorStateInfo(0).IsName("TextBoxSlicedPlay"))
        {
            animFlashNew.SetBool("IsPlay", false);
        }

    }

    public void IsPlay()
    {
        TextManager.Init();
        // Queued gem counts go first and are consumed; for example, maxGem 10 and a queued 3 show
        // 7/10. News items rotate from first to last, and the idle text shows when both lists are
        // empty.
        if (curTextGem.Count > 0)
        {
            flashNewText.text = "<color=#50FF92FF>" +
                TextManager.GetText("Today's Unboxed Gems: [gem]/[maxGem]")
                .Replace("[gem]", (maxGem - curTextGem[0]).ToString())
                .Replace("[maxGem]", maxGem.ToString())
                + "</color>";
            curTextGem.RemoveAt(0);
            animFlashNew.SetBool("IsPlay", true);
        }
        else if (textList.Count > 0)
        {
            string text = textList[0];
            flashNewText.text = TextManager.GetText(text);
            textList.RemoveAt(0);
            textList.Add(text);
            animFlashNew.SetBool("IsPlay", true);
        }
        else
        {
            flashNewText.text = TextManager.GetText(idelText);
            animFlashNew.SetBool("IsPlay", true);

        }
    }

    IEnumerator WaitofTime()
    {
        while(true)
        {
            IsPlay();
            yield return new WaitForSeconds(30f);

        }
    }

    public void SetFlashNew(List<string> _newsList)
    {
        // A copy, so rotating the ticker leaves the caller's list as it is.
        textList = new List<string>(_newsList);
    }

    internal void SetTextGem(int _amount, int _maxGem)
    {
        // maxGem is overwritten on each call, so every queued count is shown against the latest
        // maximum.
        maxGem = _maxGem;
        curTextGem.Add(_amount);
    }
}
