/*
 * Runs timed bonus events in two separate slots: a tap bonus in currentTap, and an income boost
 * (INCOME) or power cut (INCOMEDOWN) in currentIncome. Starting a bonus stores its amount and
 * time. StartSpecial then shows its UI, sets the slot's start flag and loads its countdown, which
 * Update reduces every frame. When a countdown ends, Update hides that UI and resets the slot.
 * While a bonus runs, the box, mail and card event group is hidden; it comes back only when both
 * slots are NONE. A tap bonus is offered first through a popup: its countdown starts only in
 * StartTapForPopUp, and SkipForPopup drops it. Income bonuses start at once.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using NorriLix;
using UnityEngine.UI;
/// <summary>
/// TAP fills the tap slot. INCOME and INCOMEDOWN fill the income slot.
/// </summary>
public enum SpecialType
{ 
    NONE=0,
    TAP,
    INCOME,
    INCOMEDOWN,
    ALL,
}
public class SpecialManager : Singleton<SpecialManager>
{
	/// <summary>
	/// Set as soon as a tap bonus is offered, before its countdown runs. isStartTap marks that the
	/// countdown has begun.
	/// </summary>
	[NonSerialized]
	public SpecialType currentTap = SpecialType.NONE;
	[NonSerialized]
	public SpecialType currentIncome = SpecialType.NONE;
    public PopupSpecialClick popupClickSp;

    public CanvasGroup box, mail, card, webPanel;
    public SpecialEventUIScript tapUI;
    public SpecialEventUIScript investUpUI;
    public SpecialEventUIScript investDownUI;
    public Sprite[] sprList = new Sprite[2];

    public int amountTap;
    float timeTap;

    public int amountIncome;
    float timeIncome;
    float cntTimeTap;
    float cntTimeincome;
    string cntTapStr;
    bool isStartTap = false;
    bool isStartIcome = false;
    bool isTapGem = false;
    bool isIncomeGem = false;
    string tapSpecialStr = " [amount]x Tap  [time]s";
    string investSpecialStr = " [amount]x Investment  [time]s";

    void Start()
    {

    }

    void Update()
    {
        // Both conditions are needed, so a tap bonus still waiting in the popup does not count
        // down.
        if (currentTap != SpecialType.NONE && isStartTap)
        {
            if(cntTimeTap>0)
            {
                cntTimeTap -= Time.deltaTime;
                if (cntTimeTap > 0)
                {
                    // Splits the seconds over two lines. For example, 3.456 becomes "3.46", shown
                    // as "3." with "46" below it at size 53.
                    cntTapStr = cntTimeTap.ToString("n2").Replace(".", ".\n<size=53>") + "</size>";
                }
                else
                    cntTapStr = "0";
                tapUI.UpdateTime(cntTapStr);
                // The browser button stays hidden and unclickable for every frame of the tap
                // countdown.
                BrowserController.Instance.btBrowser.alpha = 0;
                BrowserController.Instance.btBrowser.interactable = false;
			}
            else
            {
                // When the countdown ends, the button is restored only if it is not already
                // visible.
                if(BrowserController.Instance.btBrowser.alpha!=1)
                {
                    BrowserController.Instance.btBrowser.alpha = 1;
                    BrowserController.Instance.btBrowser.interactable = true;
                }
                tapUI.Hide();
                AnimationController.Instance.StopSkipTalk();
                cntTimeTap = 0;
                currentTap = SpecialType.NONE;
                isStartTap = false;

                SoundController.Instance.StopPlayBonusTap();
                // The event group returns only if no income bonus is still running.
                if (currentIncome == SpecialType.NONE)
                    ShowEventGroup();
            }
        }

        if (currentIncome != SpecialType.NONE && isStartIcome)
        {
			if (cntTimeincome > 0)
			{
				cntTimeincome -= Time.deltaTime;
				// The boost shows whole seconds left. The power cut also refreshes the money text
				// on each frame it runs.
				if (currentIncome == SpecialType.INCOME)
					investUpUI.UpdateTime((int)cntTimeincome);
				else
				{
					UIController.Instance.UpdateMoneyText();
					investDownUI.UpdateTime((int)cntTimeincome);
				}
			}
			else
			{
				// Both income UIs are hidden, whichever of the two was running.
				investDownUI.Hide();
				investUpUI.Hide();

				cntTimeincome = 0;
				currentIncome = SpecialType.NONE;
				isStartIcome = false;
				if (currentTap == SpecialType.NONE)
					ShowEventGroup();
            }

        }
    }

    /// <summary>
    /// The shop tap bonus works like the regular one but uses the popup's shop layout and also
    /// closes the browser. Its countdown still waits for StartTapForPopUp.
    /// </summary>
    public void StartTapSpecialForShop(int _amount, float _time)
    {
        //start at shop and tap
        amountTap = _amount;
        timeTap = _time;
        currentTap = SpecialType.TAP;

        HideEventGroup();
        BrowserController.Instance.CloseBrowserForSpecial();
        popupClickSp.SetUIForShop(_amount, (int)_time);
        isTapGem = true;
    }
    public void StartIncomeSpecialForShop(int _amount, float _time)
    {
        //start at shop and income
        if (currentIncome == SpecialType.INCOMEDOWN)
        {
            investDownUI.Hide();
            InvestmentController.Instance.EndStopInvestment();
        }
        amountIncome = _amount;
        timeIncome = _time;
        currentIncome = SpecialType.INCOME;

        StartSpecial(currentIncome);
        BrowserController.Instance.CloseBrowserForSpecial();
        card.alpha = 0;
        card.blocksRaycasts = false;

        isIncomeGem = true;
    }

   
    /// <summary>
    /// Handles all three bonus types. A tap bonus waits for the popup, and an income boost or power
    /// cut starts at once, hiding only the card. Any other type does nothing.
    /// </summary>
    public void StartTapSpecial(SpecialType _type, int _amount, float _time)
    {
        //start bonus
        if (_type == SpecialType.TAP)
        {
            amountTap = _amount;
            timeTap = _time;
            currentTap = _type;

            HideEventGroup();
            popupClickSp.SetUI(_amount, (int)_time);
        }
        else if (_type == SpecialType.INCOME)
        {
            amountIncome = _amount;
            timeIncome = _time;
            currentIncome = _type;

            StartSpecial(_type);
            card.alpha = 0;
            card.blocksRaycasts = false;
        }
        else if (_type == SpecialType.INCOMEDOWN)
        {
            amountIncome = _amount;
            timeIncome = _time;
            currentIncome = _type;

            StartSpecial(_type);
            card.alpha = 0;
            card.blocksRaycasts = false;
        }
    }

    /// <summary>
    /// Starts the countdown of whichever tap bonus is pending. If currentTap is NONE, StartSpecial
    /// does nothing.
    /// </summary>
    public void StartTapForPopUp()
    {
        SoundController.Instance.PlayBonusTap();
        StartSpecial(currentTap);
        HideEventGroup();
    }

    /// <summary>
    /// Declining the popup clears the pending tap bonus and brings back the event group, unless an
    /// income bonus still runs.
    /// </summary>
    public void SkipForPopup()
    {
        tapUI.Hide();
        cntTimeTap = 0;
        currentTap = SpecialType.NONE;
        isStartTap = false;
        if (currentIncome == SpecialType.NONE)
            ShowEventGroup();
    }

    /// <summary>
    /// Starts the bonus of the type given: the tap bonus, or the income bonus or power cut.
    /// </summary>
    void StartSpecial(SpecialType _type)
    {
        // Each branch copies the stored time into its countdown and sets the start flag that
        // Update checks.
        if (_type == SpecialType.TAP)
        {
            tapUI.Show(timeTap.ToString(), amountTap.ToString());
            isStartTap = true;
            cntTimeTap = timeTap;

        }
        else if (_type == SpecialType.INCOME)
        {
            investUpUI.Show(timeIncome.ToString(), amountIncome.ToString());
            isStartIcome = true;
            cntTimeincome = timeIncome;
        }
        else if (_type == SpecialType.INCOMEDOWN)
        {
            investDownUI.Show(timeIncome.ToString(), amountIncome.ToString());
            
            isStartIcome = true;
            cntTimeincome = timeIncome;
            // The power cut also stops investment for the bonus time, cut to whole seconds.
            InvestmentController.Instance.StopInvestment((int)timeIncome);
            UIController.Instance.UpdateMoneyText();
        }
    }

    public void HideEventGroup()
    {
        box.alpha = 0;
        mail.alpha = 0;
        card.alpha = 0;

        box.blocksRaycasts = false;
        mail.blocksRaycasts = false;
        card.blocksRaycasts = false;
	}

    public void ShowEventGroup()
    {
		// If the fortune popup sits at the origin, it is skipped with 30 before the event group is
		// shown again.
		if (FortunePopupScript.Instance.rectTrf.localPosition == Vector3.zero)
			FortunePopupScript.Instance.SkipPopup(30);

		box.alpha = 1;
        mail.alpha = 1;
        card.alpha = 1;

        box.blocksRaycasts = true;
        mail.blocksRaycasts = true;
        card.blocksRaycasts = true;
        FortuneScript.Instance.UnHideCard();
    }


}
