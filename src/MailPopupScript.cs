/*
 * Runs the mail reward popup: it picks a random reward from MailConfig, offers it for a video,
 * shows it once the video completes and grants it on close. Panels are shown and hidden by moving
 * them to the origin or 10000 units up. OpenPopup registers the popup with CanvasManager and
 * PopupManager, fills the offer text and shows a blocker, and half a second later ShowMailPopup
 * brings in the offer group. MailScript's video callback calls ShowReward. ClosePopup grants the
 * reward only if MailScript.watchSuccessed is set, then restarts MailScript's timer.
 */
using NorriLix;
using UnityEngine;
using UnityEngine.UI;

public class MailPopupScript : Singleton<MailPopupScript>
{
  public RectTransform rectTransform;
  public RectTransform mailPopupGroup;
  public RectTransform mailGroup;
  public RectTransform blockRectTrf;
  public RectTransform rewardGroup;

  public Text rewardText;
  public Text mailText;

  public MailConfig mailConfig;

  int randomRewardNomber;

  Reward curReward;

  string rewardStr = "You Get [type] [x].";
  string mailStr = "Do you want to watch Video For bonus [x]?";
  // Start is called before the first frame update
  void Start()
  {
    mailConfig = Local.GetConfig(typeof(NorriLix.MailConfig)) as MailConfig;
    if (rectTransform == null)
    {
      rectTransform = GetComponent<RectTransform>();
    }
    // Parks the popup off screen until OpenPopup.
    rectTransform.localPosition = Vector3.up * 10000;
  }

  // Update is called once per frame
  void Update()
  {
  }

  public void OpenPopup()
  {
    Singleton<CanvasManager>.Instance.OpenPopup(PageType.Mail);
    mailPopupGroup.anchoredPosition = Vector2.up * 10000;
    Singleton<PopupManager>.Instance.OpenPopup(PopupType.MAIL);
    // Rolls 0–99, and the first box whose luck exceeds the roll wins, so luck values act as
    // cumulative thresholds in list order: with luck 50 and 100, a roll of 72 picks the second. If
    // none exceeds the roll, curReward keeps its earlier value.
    randomRewardNomber = UnityEngine.Random.Range(0, 100);
    foreach (Reward r in mailConfig.boxs)
    {
      if (randomRewardNomber < r.luck)
      {
        curReward = r;
        break;
      }
    }

    // A reward named other than gem, money or tap leaves mailText unchanged.
    switch (curReward.reward)
    {
      case "gem":
        mailText.text = TextManager.GetText(mailStr).Replace("[x]", curReward.amount+" "+ TextManager.GetText("Gem") + "?");
        break;
      case "money":
        mailText.text = TextManager.GetText(mailStr).Replace("[x]", TextManager.GetText("Money") + " " + curReward.amount + TextManager.GetText("For income?"));
        break;
      case "tap":
        mailText.text = TextManager.GetText(mailStr).Replace("[x]", TextManager.GetText("Tap") + " x" + curReward.amount + TextManager.GetText("For") + curReward.timeInSec + TextManager.GetText("Sec") + "?");
        break;
    }

    blockRectTrf.anchoredPosition = Vector2.zero;
    rectTransform.localPosition = Vector3.zero;
    // The blocker covers the screen for the half-second before the offer appears.
    Invoke("ShowMailPopup", 0.5f);
  }

  void ShowMailPopup()
  {
    // Moves the envelope button out, shows the offer group and hides the reward group.
    Singleton<MailScript>.Instance.MoveOut();
    mailPopupGroup.anchoredPosition = Vector2.zero;
    blockRectTrf.anchoredPosition = Vector2.up * 10000;
    mailGroup.localPosition = Vector3.zero;
    rewardGroup.localPosition = Vector3.up * 10000;
  }

  public void WatchVideo()
  {
    Singleton<MailScript>.Instance.WatchVideo();
  }

  public void ClosePopup()
  {
    Singleton<CanvasManager>.Instance.ClosePopup(PageType.Mail);
    // The reward is granted on close, so the outcome rests on whether the video finished.
    SetReward();
    Singleton<FactorySystem>.Instance.AddMailOpen();
    Singleton<PopupManager>.Instance.ClosePopup();
    rectTransform.localPosition = Vector3.up * 10000;
    Singleton<MailScript>.Instance.RandomTimeAd();
  }

  public void ShowReward()
  {
    switch (curReward.reward)
    {
      case "gem":
        rewardText.text = TextManager.GetText(rewardStr).Replace("[type]", string.Empty).Replace("[x]", string.Empty + curReward.amount+" "+TextManager.GetText("Gem"));
        break;
      case "money":
        rewardText.text = TextManager.GetText(rewardStr).Replace("[type]", TextManager.GetText("Money")).Replace("[x]", curReward.amount + string.Empty + TextManager.GetText("For income"));
        break;
      case "tap":
        rewardText.text = TextManager.GetText(rewardStr).Replace("[type]", TextManager.GetText("Tap")).Replace("[x]", curReward.amount + "x " + TextManager.GetText("For") + curReward.timeInSec + TextManager.GetText("Sec"));
        break;
    }
    mailGroup.localPosition = Vector3.up * 10000;
    rewardGroup.localPosition = Vector3.zero;

  }

  void SetReward()
  {
    if (Singleton<MailScript>.Instance.watchSuccessed)
    {
      switch (curReward.reward)
      {
        case "gem":
          Singleton<CollectCoin>.Instance.SetCollectGem(curReward.amount);
          break;
        case "money":
          float income = Singleton<InvestContoller>.Instance.SumIncome.value;
          // The money reward scales current income, and zero income counts as 1: amount 30 with no
          // income blasts 30 in the income unit.
          if (income == 0) { income = 1; }
          Singleton<ParticleManager>.Instance.PlayCoinBlast((income * curReward.amount), Singleton<InvestContoller>.Instance.SumIncome.unit);
          break;
        case "tap":
          Singleton<SpecialManager>.Instance.StartTapSpecial(SpecialType.TAP, curReward.amount, curReward.timeInSec);
          break;
      }
    }
    else
    {
      Debug.Log("vdo watch " + Singleton<MailScript>.Instance.watchSuccessed);
    }
  }
}
