/*
 * Shows the reward of the card the player picked and lets them improve it before it is applied.
 * ShowPopup fills the popup and decides from the reward name whether the offer doubles a gain or
 * cancels a loss. WatchVideo and UseRuby may call UpgradeReward, and AcceptReward then closes the
 * popup, which schedules the next fortune round, and applies the reward by its name. The popup is
 * hidden by moving it far up and shown by placing it at the origin, and FortuneScript reads that
 * position to tell whether it is open.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using NorriLix;

public class FortunePopupScript : Singleton<FortunePopupScript>
{
    [HideInInspector]
    public RectTransform rectTrf;

    public PopupRewardCardUpgrade popupUpgradeReward;
    public Image rewardImg;
    public Text rewardText;
    public Button videoButton;
    public Text videoBTText;
    public Button rubyButton;
    public Text rubyBTText;
    public Button okButton;

    private CardScript currentCard;
    public bool isDown;
    private bool isUpReward;

    void Start()
    {
        if (rectTrf == null)
        {
            rectTrf = GetComponent<RectTransform>();
        }
    }

    public void ShowPopup(CardScript card)
    {
        CanvasManager.Instance.OpenPopup(PageType.FortunePopup);
        isUpReward = false;
        currentCard = card;
        rewardImg.sprite = SpriteDataManager.Instance.GetSpriteByName(currentCard.curReward.reward);
        rewardText.text = TextManager.GetText(currentCard.curReward.detail).Replace("[x]", TextManager.GetText(InvestContoller.Instance.ReduceInvest(currentCard.curReward.amount)));
        // The button states come from the ad and ruby state at the moment the popup opens.
        if (Ad.Ready())
        {
            videoButton.interactable = true;
        }
        else
        {
            videoButton.interactable = false;
        }

        if (PlayerInfoManager.Instance.CanBuyByRuby(2))
        {
            rubyButton.interactable = true;
        }
        else
        {
            rubyButton.interactable = false;
        }
        // Any reward name containing "lose" is a penalty, so both offers become removal instead of
        // doubling.
        if (currentCard.curReward.reward.ToString().ToLower().Contains("lose"))
        {
            isDown = true;
            videoBTText.text = TextManager.GetText("Watch Video to") + " " + TextManager.GetText("RemoveReward");
            rubyBTText.text = TextManager.GetText("Use 2 diamonds to") + " " + TextManager.GetText("RemoveReward");
        }
        else
        {
            isDown = false;
            videoBTText.text = TextManager.GetText("Watch Video for") + " x2 " + TextManager.GetText("Reward");
            rubyBTText.text = TextManager.GetText("Use 2 diamonds for") + " x2 " + TextManager.GetText("Reward");
        }
        rectTrf.localPosition = Vector3.zero;
    }
    public void WatchVideo()
    {
        if (Ad.Ready())
        {
            Ad.Show(OnVideoFinished);
        }
    }

    public void SkipPopup(float time)
    {
        CanvasManager.Instance.ClosePopup(PageType.FortunePopup);
        PopupManager.Instance.ClosePopup();
        FortuneScript.Instance.RandomTime(time);

        // Same as ClosePopup, but the next round comes after the given seconds instead of a random
        // delay.
        rectTrf.localPosition = Vector3.up * 10000f;
    }

    void ClosePopup()
    {
        CanvasManager.Instance.ClosePopup(PageType.FortunePopup);
        PopupManager.Instance.ClosePopup();
        FortuneScript.Instance.RandomTime();

        rectTrf.localPosition = Vector3.up * 10000f;
    }

    void OnVideoFinished(bool successed)
    {
        Debug.Log("OnVideoFinished: " + successed);
        MailScript.Instance.CheckAdAfterWatchVideo();
        // The reward is applied whether or not the video finished; only the upgrade depends on
        // success.
        if (successed)
        {
            UpgradeReward();
        }
        AcceptReward();
    }

    public void UseRuby()
    {
        if (PlayerInfoManager.Instance.CanBuyByRuby(2))
        {
            PlayerInfoManager.Instance.ReduceRuby(2);
            UpgradeReward();
        }
        // Without two rubies the reward is still accepted, just not upgraded.
        AcceptReward();
    }

    void UpgradeReward()
    {
        if (isDown)
        {
            // Zeroing the amount and duration cancels a penalty; for example, a moneylose card
            // then skips its deduction below.
            currentCard.curReward.amount = 0;
            currentCard.curReward.timeInSec = 0;
        }
        else
        {
            currentCard.curReward.amount = currentCard.curReward.amount * 2;
        }

        isUpReward = true;

    }

    public void AcceptReward()
    {
        ClosePopup();
        switch (currentCard.curReward.reward)
        {
            case "incomelose":
                SpecialManager.Instance.StartTapSpecial(SpecialType.INCOMEDOWN, currentCard.curReward.amount, currentCard.curReward.timeInSec);
                break;
            case "tab":
                SpecialManager.Instance.StartTapSpecial(SpecialType.TAP, currentCard.curReward.amount, currentCard.curReward.timeInSec);
                break;
            case "money":
                float _tapValue = InvestContoller.Instance.SumIncome.value;
                // Zero income is treated as 1 so the coin blast still pays out; for example,
                // income 0 and amount 4 pays 4 in the income unit.
                if (_tapValue == 0)
                {
                    _tapValue = 1;
                }
                ParticleManager.Instance.PlayCoinBlast(_tapValue * currentCard.curReward.amount, InvestContoller.Instance.SumIncome.unit);
                break;
            case "investlose":
                string _deletedInvestment = InvestContoller.Instance.ReduceInvest(currentCard.curReward.amount);
                InvestContoller.Instance.DowngradeShop(_deletedInvestment);
                break;
            case "gem":
                CollectCoin.Instance.SetCollectGem(currentCard.curReward.amount);
                break;
            case "income":
                SpecialManager.Instance.StartTapSpecial(SpecialType.INCOME, currentCard.curReward.amount, currentCard.curReward.timeInSec);
                break;
            case "moneylose":
                // Removes money divided by amount, so amount 4 takes a quarter. Amount 0, as after
                // a cancel, takes nothing and avoids division by zero.
                if (currentCard.curReward.amount != 0)
                {
                    PlayerInfoManager.Instance.ReduceMoney(PlayerInfoManager.Instance.money.value / currentCard.curReward.amount, PlayerInfoManager.Instance.money.unit);
                }
                break;
        }

        // The upgrade notice is shown only after an upgrade, and never for tap rewards.
        if (isUpReward && currentCard.curReward.reward != "tab")
        {
            popupUpgradeReward.SetUI(currentCard.curReward);
        }
        // Counted for every accepted card, including reward names that no case handles.
        FactorySystem.Instance.AddCardOpen();
    }

}
