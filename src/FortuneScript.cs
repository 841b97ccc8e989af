/*
 * Schedules and runs the three-card fortune round. RandomTime uses Invoke to call
 * CheckAndOpenFortune after a delay; that method retries every 20 seconds until PopupManager
 * allows the popup, and then OpenFortune shows the cards face down. Picking a card disables all
 * three, swipes and opens it, then opens the other two, waits, hides the round and passes the
 * picked card to FortunePopupScript. Closing that popup calls RandomTime again, so rounds repeat.
 * GetRandomReward keeps the rewards drawn within one round distinct.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NorriLix;

public class FortuneScript : Singleton<FortuneScript>
{
    public RectTransform rectTrf;

    public CardScript card1;
    public CardScript card2;
    public CardScript card3;

    public CardScript currentCard;

    public List<Sprite> cardSprList = new List<Sprite>();
    public List<Sprite> rewardSprList = new List<Sprite>();

    private Dictionary<string, Sprite> rewardNameToSprDic = new Dictionary<string, Sprite>();

    // random time to open
    public int fortuneCount = 3;
    public int delayTime;
    private int minDelayTime = 150;
    private int maxDelayTime = 200;

    public int minReward = 2;
    public int maxReward = 5;

    public int minRewardTime = 30;
    public int maxRewardTime = 60;

    private List<Reward> activRewardList = new List<Reward>();

    private CanvasGroup canvasGp;
    private CardConfig cardConfig;
    void Start()
    {
        foreach (Sprite _spr in rewardSprList)
        {
            // Sprite names are the lookup keys; Dictionary.Add throws on a duplicate name.
            rewardNameToSprDic.Add(_spr.name, _spr);
        }
        if (rectTrf == null)
        {
            rectTrf = GetComponent<RectTransform>();
        }
        rectTrf.localPosition = Vector3.up * 10000f;
        // During the tutorial, the first schedule is handed to TutorialManager instead of starting
        // now.
        if (TutorialManager.Instance.IsShowingTutorial)
        {
            TutorialManager.Instance.AddInvoke(RandomTime);
        }
        else
        {
            RandomTime();
        }
    }

    public void RandomTime()
    {
        Debug.Log("Fortune RandomTime");
        // Integer Random.Range excludes the maximum, so the delay is 150 to 199 seconds.
        delayTime = Random.Range(minDelayTime, maxDelayTime);
        // Invoke finds the method by its name string, so renaming CheckAndOpenFortune breaks
        // scheduling without a compile error.
        Invoke("CheckAndOpenFortune", delayTime);
    }

    public void RandomTime(float time)
    {
        Invoke("CheckAndOpenFortune", time);
    }

    public void CheckAndOpenFortune()
    {
        if (PopupManager.Instance.CheckCanShowPopup(PopupType.FORTUNE))
        {
            OpenFortune();
        }
        else
        {
            Invoke("CheckAndOpenFortune", 20f);
        }
    }

    void OpenFortune()
    {
        CanvasManager.Instance.OpenPopup(PageType.Fortune);

        SoundController.Instance.PlaySFX(SFXType.Card);
        // Clearing here limits the distinct-reward rule to the current round.
        activRewardList.Clear();
        PopupManager.Instance.OpenPopup(PopupType.FORTUNE);
        rectTrf.localPosition = Vector3.zero;
        ResetAllCard();
    }

    void CloseFortune()
    {
        CanvasManager.Instance.ClosePopup(PageType.Fortune);
        rectTrf.localPosition = Vector3.up * 10000f;
    }

    public Reward GetRandomReward()
    {
        if (cardConfig == null)
        {
            cardConfig = Local.GetConfig(typeof(CardConfig)) as CardConfig;
        }
        Reward _reword = RandomRewardData();
        // Redraws until the entry is not already in this round's list.
        while (activRewardList.Contains(_reword))
        {

            _reword = RandomRewardData();
        }
        activRewardList.Add(_reword);
        // A copy, so doubling or cancelling this card's reward leaves the config entry as it is.
        return _reword.Copy();
    }

    private Reward RandomRewardData()
    {
        int rn = UnityEngine.Random.Range(0, 100);

        foreach (Reward item in cardConfig.boxs)
        {
            // rn is 0 to 99, and the first entry whose luck is at least rn wins, so luck works as
            // a threshold checked in list order. For example, lucks 30, 70 and 100 with rn 45 pick
            // the second entry. If none matches, the first entry is used.
            if (rn <= item.luck)
            {
                return item;
            }
        }

        return cardConfig.boxs[0];
    }

    public void ClickCard(CardScript _card)
    {
        // Disabling the cards first stops a second drag from picking another card while this one
        // animates.
        SetActiveAllCard(false);
        currentCard = _card;
        currentCard.SwipeUpCard(OpenAnotherCard);
    }

    void OpenAnotherCard()
    {
        StartCoroutine(AnimateAnotherCard());
    }

    IEnumerator AnimateAnotherCard()
    {
        yield return new WaitForSeconds(2f);

        if (currentCard == card1)
        {
            card2.OpenCard();
            // Both other cards start together, but only the later one is awaited before the final
            // pause.
            yield return card3.OpenCard();
        }
        else if (currentCard == card2)
        {
            card1.OpenCard();
            yield return card3.OpenCard();
        }
        else if (currentCard == card3)
        {
            card1.OpenCard();
            yield return card2.OpenCard();
        }

        yield return new WaitForSeconds(2f);
        CloseFortune();
        FortunePopupScript.Instance.ShowPopup(currentCard);
    }

    public void ResetAllCard()
    {
        card1.ResetCard();
        card2.ResetCard();
        card3.ResetCard();
    }

    public void SetActiveAllCard(bool _enabled)
    {
        card1.SetActiveButton(_enabled);
        card2.SetActiveButton(_enabled);
        card3.SetActiveButton(_enabled);
    }

    public FortuneType RandomReward()
    {
        // Casts a value from 0 to fortuneCount - 1 to FortuneType.
        return (FortuneType)Random.Range(0, fortuneCount);
    }

    public int RandomAmountReward(FortuneType _type)
    {
        if (_type == FortuneType.InvestmentDown)
        {
            // InvestmentDown gets an amount from the time range, 30 to 59 with the default fields;
            // other types get 2 to 4.
            return Random.Range(minRewardTime, maxRewardTime);
        }
        return Random.Range(minReward, maxReward);
    }

    public Sprite GetSpriteByFortuneType(FortuneType _type)
    {
        if (rewardNameToSprDic.ContainsKey(_type.ToString()))
        {
            return rewardNameToSprDic[_type.ToString()];
        }
        return null;
    }

    /// <summary>
    /// Index 0 is the closed card face and index 1 is the open one.
    /// </summary>
    public Sprite GetCloseCardSpr()
    {
        return cardSprList[0];
    }

    public Sprite GetOpenCardSpr()
    {
        return cardSprList[1];
    }

    public void HideCard()
    {
        if (canvasGp == null)
        {
            canvasGp = GetComponent<CanvasGroup>();
        }

        canvasGp.alpha = 0f;
        canvasGp.blocksRaycasts = false;

        SpecialManager.Instance.mail.blocksRaycasts = false;
        SpecialManager.Instance.box.blocksRaycasts = false;
        SpecialManager.Instance.mail.alpha = 0;
        SpecialManager.Instance.box.alpha = 0;
    }

    public void UnHideCard()
    {
        UnHide();
    }

    void UnHide()
    {
        if (canvasGp == null)
        {
            canvasGp = GetComponent<CanvasGroup>();
        }

        // A popup still at the origin is open, so it is skipped and the next round is scheduled in
        // 10 seconds.
        if(FortunePopupScript.Instance.rectTrf.localPosition == Vector3.zero)
        {
            FortunePopupScript.Instance.SkipPopup(10f);
        }

        canvasGp.alpha = 1f;
        canvasGp.blocksRaycasts = true;

        SpecialManager.Instance.mail.blocksRaycasts = true;
        SpecialManager.Instance.box.blocksRaycasts = true;
        SpecialManager.Instance.mail.alpha = 1f;
        SpecialManager.Instance.box.alpha = 1f;
    }
}
