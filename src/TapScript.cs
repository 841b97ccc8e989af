/*
 * Handles taps on the play area. Each click adds a tap to FactorySystem, credits the player with
 * mRewardPerTap, plays a coin effect and a sound, and feeds a taps-per-second counter that drives
 * the Pete and conveyer animations and the "Tap/s" label. When auto tap is available, holding the
 * pointer down credits money on every FixedUpdate step in proportion to time and the auto-tap
 * rate. FixedUpdate also runs an idle timer that drops the counter to 0, samples the counter every
 * half second, and throttles money text updates while taps are counted.
 */
using NorriLix;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TapScript : Singleton<TapScript>, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    private SpecialAbilitiesProfile specialAbilitiesProfile;
    private RectTransform canvasRectTransform;
    private RectTransform panelRectTransform;
    public float cntDelayCheckTime;
    public float cntTapPerSecTime;
    public int cntTapPerSec;
    public Text tapPerSecText;
    Outline tapPerSecOutline;
    Animator tapPerSecAnim;
    public float rewardPerTap = 10;
    float cnt = 0;
    int curCountTap;
    float delayAveragetap = 0.5f;
    public int lastTapPerSec;
    /// <summary>
    /// The getter below reuses these two objects, so each read returns the same instance and
    /// overwrites the values of the previous read.
    /// </summary>
    Cost valueIncomePreClick = new Cost();
    Cost valueIncomePreClickEvent = new Cost();
    bool isPress;
    bool isAlreadyAddFirstAutoTap;
    float autoTapTime;
    float totalAutoTapTime;
    float autoTapSoundTime;
    float autoTapSoundPerSec = 20;
    Values autoTapValue = new Values();
    float cntUpdateText;

    public Cost mRewardPerTap
    {
        get
        {
            valueIncomePreClick.Clear();
            // Per-click income times the two multipliers, kept at the same unit. For example, 5 ×
            // bonusClick 2 × BonusMoney 1.5 = 15.
            valueIncomePreClick.AddValue(UpgradeController.Instance.SumIncomePreClick.value * ElfContoller.Instance.bonusClick * PlayerInfoManager.Instance.BonusMoney, UpgradeController.Instance.SumIncomePreClick.unit);
            // The multiplier applies as soon as currentTap is TAP, which SpecialManager sets when
            // the bonus is offered. With amountTap 3, the example above becomes 45.
            if (SpecialManager.Instance.currentTap == SpecialType.TAP)
            {
                valueIncomePreClickEvent.Clear();
                valueIncomePreClickEvent.AddValue(valueIncomePreClick.value * SpecialManager.Instance.amountTap, valueIncomePreClick.unit);

                return valueIncomePreClickEvent;
            }
            else
            {
                return valueIncomePreClick;
            }
        }
    }

    bool IsHaveAutoTap
    {
        get
        {
            if (specialAbilitiesProfile == null)
                specialAbilitiesProfile = Local.GetProfile(typeof(SpecialAbilitiesProfile)) as SpecialAbilitiesProfile;
            // Auto tap is available when it is owned or while holding-tap time remains. The
            // profile is loaded on first use.
            return specialAbilitiesProfile.HaveAutoTapper || specialAbilitiesProfile.HoldingTapTime > 0;
        }
    }

    void Start()
    {
        var canvas = GameObject.Find("UICanvas").GetComponentInParent<Canvas>();        //get a reference to the game canvas
        if (canvas != null)
        {
            canvasRectTransform = canvas.transform as RectTransform;
            panelRectTransform = transform.parent as RectTransform;
        }
    }
    private void FixedUpdate()
    {
        if (isPress)
        {
            // Time.deltaTime read inside FixedUpdate gives the fixed step length.
            totalAutoTapTime += Time.deltaTime;
            // After 0.25 s of holding, the auto-tap rate is credited once to the counter and the
            // factory. The flag stops this from repeating in the same press.
            if (totalAutoTapTime > 0.25f && !isAlreadyAddFirstAutoTap)
            {
                isAlreadyAddFirstAutoTap = true;
                AddTapPerSec(SpecialAbilitiesController.GetAutoTapPerSec());
                FactorySystem.Instance.AddTap(SpecialAbilitiesController.GetAutoTapPerSec());
            }
            TapAutoTap();
        }
        // Idle timer set by AddTapPerSec: 0.5 s after a click, or 1 s while holding. When it runs
        // out, the counter, label and animations all drop to 0.
        if (cntDelayCheckTime > 0)
        {
            cntDelayCheckTime -= Time.deltaTime;
            if (cntDelayCheckTime <= 0)
            {
                cntDelayCheckTime = 0;
                cntTapPerSec = 0;
                ShowTapPerSec(cntTapPerSec);
                cntTapPerSecTime = 0;
                PeteAnimationControl.Instance.SetTapAnimation(cntTapPerSec);
                ConveyerController.Instance.SetTapAnimation(cntTapPerSec);
                UIController.Instance.UpdateMoneyText();
            }
            else
            {
                // Until then, each full second pushes the count to the animations and label and
                // starts a new count. Subtracting 1 keeps the leftover time.
                cntTapPerSecTime += Time.deltaTime;
                if (cntTapPerSecTime >= 1)
                {
                    PeteAnimationControl.Instance.SetTapAnimation(cntTapPerSec);
                    ConveyerController.Instance.SetTapAnimation(cntTapPerSec);
                    ShowTapPerSec(cntTapPerSec);
                    cntTapPerSec = 0;
                    cntTapPerSecTime -= 1;
                }
            }
        }

        // Every delayAveragetap (0.5 s), the previous sample moves to lastTapPerSec. Between
        // samples, curCountTap keeps the highest counter value seen.
        if (cnt <= 0)
        {
            cnt = delayAveragetap;
            lastTapPerSec = curCountTap;
            curCountTap = cntTapPerSec;
            if (lastTapPerSec != 0 && curCountTap != 0)
            {
                UIController.Instance.UpdateMoneyText();
            }

        }
        else
        {
            cnt -= Time.deltaTime;
            if (curCountTap < cntTapPerSec)
                curCountTap = cntTapPerSec;
        }


        if (cntTapPerSec > 0)
        {
            // While taps are counted, the money text refreshes at most once every 0.2 s.
            if (cntUpdateText <= 0)
            {
                UIController.Instance.UpdateMoneyText();
                cntUpdateText = 0.2f;
            }
            else
            cntUpdateText -= Time.deltaTime;
        }
    }


    public void OnPointerClick(PointerEventData data)
    {
        FactorySystem.Instance.AddTap();


        PlayerInfoManager.Instance.AddMoneyPerClick(mRewardPerTap.value, mRewardPerTap.unit);

        CoinParticleController.Instance.ActiveCoinParticle();

        SoundController.Instance.PlayTap();

        AddTapPerSec();
    }


    /// <summary>
    /// While holding, the counter is set to the auto-tap rate and its one-second window restarts.
    /// Clicks add to the counter instead. For example, three clicks in a row give 3.
    /// </summary>
    void AddTapPerSec(int _cnt = 1)
    {

        if (isPress){
            cntTapPerSec = _cnt;
            cntTapPerSecTime = 0;
        }else
            cntTapPerSec += _cnt;

        // Animations are updated straight away only when no idle timer is running, which means the
        // first tap after idle. Later taps reach them through the per-second push in FixedUpdate.
        if (cntDelayCheckTime == 0)
        {
            PeteAnimationControl.Instance.SetTapAnimation(cntTapPerSec);
            ConveyerController.Instance.SetTapAnimation(cntTapPerSec);
        }
        if (isPress)
        {
            cntDelayCheckTime = 1f;
        }
        else
            cntDelayCheckTime = 0.5f;
    }

    public void OnButton()
    {
        Debug.Log("Button!");
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A press starts auto tap only when it is available, and resets all of its timers.
        if (IsHaveAutoTap)
        {
            totalAutoTapTime = 0;
            isAlreadyAddFirstAutoTap = false;
            autoTapTime = 0;
            autoTapSoundTime = 0;
            isPress = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Releasing stops the money stream. The counter then drops to 0 through the idle timer.
        isPress = false;
    }
    void TapAutoTap()
    {
        // If the ability runs out during a press, for example when holding-tap time ends, the
        // press is cancelled.
        if (!IsHaveAutoTap)
        {
            isPress = false;
            return;
        }
        autoTapTime += Time.deltaTime;
        // Money for this step is reward × step time × rate. For example, 10 × 0.02 × 20 gives 4,
        // which is then passed through UpdateWallet before it is added.
        autoTapValue.value = mRewardPerTap.value * (Time.deltaTime * SpecialAbilitiesController.GetAutoTapPerSec());
        autoTapValue.unit = mRewardPerTap.unit;
        autoTapValue.UpdateWallet();
        PlayerInfoManager.Instance.AddMoneyPerClick(autoTapValue.value, autoTapValue.unit);
        autoTapSoundTime += Time.deltaTime;
        // Plays one tap sound for every 0.05 s of held time (20 per second) and keeps the
        // remainder, but never more than one sound per step.
        if (autoTapSoundTime >= 1 / autoTapSoundPerSec)
        {
            autoTapSoundTime -= 1 / autoTapSoundPerSec;
            SoundController.Instance.PlayTap();
        }
        // Each full second of holding credits the rate as taps to the counter and the factory, and
        // refreshes the animations and label.
        if (autoTapTime >= 1)
        {
            autoTapTime -= 1;
            AddTapPerSec(SpecialAbilitiesController.GetAutoTapPerSec());
            PeteAnimationControl.Instance.SetTapAnimation(cntTapPerSec);
            ConveyerController.Instance.SetTapAnimation(cntTapPerSec);
            ShowTapPerSec(cntTapPerSec);
            FactorySystem.Instance.AddTap(SpecialAbilitiesController.GetAutoTapPerSec());
        }
    }
    /// <summary>
    /// Label tiers: above 30 taps is green at max size 35 with a black outline, 21 to 30 is size 30
    /// with a white outline, 1 to 20 is size 25, and 0 or less clears the text and stops the
    /// bounce. The outline and animator are fetched on the first call.
    /// </summary>
    void ShowTapPerSec(int cnt)
    {
        if (tapPerSecOutline == null)
        {
            tapPerSecOutline = tapPerSecText.gameObject.GetComponent<Outline>();
            tapPerSecAnim = tapPerSecText.gameObject.GetComponent<Animator>();
        }

        string tapPerSecStr = cnt.ToString() + " Tap/s";
        if (cnt > 30)
        {
            tapPerSecText.resizeTextMaxSize = 35;
            tapPerSecText.text = "<color=#25C426FF>" + tapPerSecStr + "</color>";
            tapPerSecAnim.SetBool("IsBounce", true);
            if (tapPerSecOutline.effectColor != Color.black)
                tapPerSecOutline.effectColor = Color.black;
        }

        else if (cnt <= 30 && cnt >= 21)
        {
            tapPerSecText.resizeTextMaxSize = 30;
            tapPerSecText.text = tapPerSecStr;
            tapPerSecAnim.SetBool("IsBounce", true);
            if (tapPerSecOutline.effectColor != Color.white)
                tapPerSecOutline.effectColor = Color.white;
        }
        else if (cnt > 0)
        {
            tapPerSecText.resizeTextMaxSize = 25;
            tapPerSecText.text = tapPerSecStr;
            tapPerSecAnim.SetBool("IsBounce", true);
            if (tapPerSecOutline.effectColor != Color.white)
                tapPerSecOutline.effectColor = Color.white;
        }
        else
        {
            tapPerSecText.text = string.Empty;
            tapPerSecAnim.SetBool("IsBounce", false);
        }
    }
}
