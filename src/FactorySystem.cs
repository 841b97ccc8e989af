/*
 * Keeps the game's running totals: four money value/unit pairs and counters of tasks, parcels,
 * cards, mails and taps. Awake loads the saved profile and copies its money pairs into Cost
 * objects. The Add methods change those objects or the profile counters directly, and some report
 * the new counter to AchievementManager. Update writes the Cost objects back into the profile
 * every five seconds unless a renovation is running. The rest of the class is read-only lookups
 * into the elf, invest and upgrade controllers by fixed keys.
 */
using NorriLix;
using UnityEngine;
using UnityEngine.UI;

public class FactorySystem : Singleton<FactorySystem>
{
    [Header("FactorySystemProfile")]
    public FactorySystemProfile profile;
    [Header("Money")]
    public Cost totalMoney = new Cost();
    public Cost totalCurrendMoney = new Cost();
    public Cost totalInvestMoney = new Cost();
    public Cost totalTapMoney = new Cost();

    /// <summary>
    /// Copy of profile.totalTap, refreshed on each Update while no renovation runs.
    /// </summary>
    public int tap;
    /// <summary>
    /// Seconds left until the next write-back; because it starts at zero, the first unpaused Update
    /// saves at once.
    /// </summary>
    private float cnt;

    private void Awake()
    {
        profile = Local.GetProfile(typeof(FactorySystemProfile)) as FactorySystemProfile;
        
        // Must run after profile is assigned. It only copies profile values into the Cost fields,
        // so calling it again discards money changes made since the last write-back.
        LoadProfile();
    }
    public void LoadProfile()
    {
        totalMoney.value = profile.totalMoney;
        totalMoney.unit = profile.unitTotalMoney;

        totalCurrendMoney.value = profile.currendMoney;
        totalCurrendMoney.unit = profile.unitCurrendmoney;

        totalInvestMoney.value = profile.investMoney;
        totalInvestMoney.unit = profile.unitInvestMoney;

        totalTapMoney.value = profile.tapMoney;
        totalTapMoney.unit = profile.unitTapMoney;
    }

    /// <summary>
    /// These read straight from the profile, so they always reflect the latest Add calls.
    /// </summary>
    public int TotaltaskComplete { get { return profile.totalTaskComplete; } }
    public int TotalParcelOpen { get { return profile.totalParcelOpen; } }
    public int TotalCardOpen { get { return profile.totalCardOpen; } }
    public int TotalMailOpen { get { return profile.totalMailOpen; } }
    public int TotalTap { get { return profile.totalTap; } }
    public void AddCompleteTask()
    {
        // Counters are stored straight on the profile, so unlike the money totals they do not wait
        // for the five-second write-back.
        profile.totalTaskComplete++;
        AchievementManager.Instance.SetProcessTarget(AchievementType.task, profile.totalTaskComplete, true);
    }
    public void AddParcelOpen()
    {
        profile.totalParcelOpen++;
        AchievementManager.Instance.SetProcessTarget(AchievementType.box, profile.totalParcelOpen, true);
    }
    public void AddCardOpen() { profile.totalCardOpen++; }
    public void AddMailOpen() { profile.totalMailOpen++; }
    public void AddTap()
    {
        // Taps made while the tutorial is showing are not counted; the same guard covers the
        // public money methods below.
        if (TutorialManager.Instance.IsShowingTutorial) return;
        profile.totalTap++;
        AchievementManager.Instance.SetProcessTarget(AchievementType.tap, profile.totalTap, true);
    }
    public void AddTap(int cnt)
    {
        if (TutorialManager.Instance.IsShowingTutorial) return;
        profile.totalTap += cnt;

        AchievementManager.Instance.SetProcessTarget(AchievementType.tap, profile.totalTap, true);
    }
    public void AddTotalMoney(float value, int unit)
    {
        if (TutorialManager.Instance.IsShowingTutorial) return;
        totalMoney.AddValue(value, unit);
        // Every money gain raises both the lifetime total and the current total, and the money
        // achievement is checked against the current total.
        AddCurrendMoney(value, unit);
    }
    private void AddCurrendMoney(float value, int unit)
    {
        totalCurrendMoney.AddValue(value, unit);
        AchievementManager.Instance.CheckMoneyAchievement(totalCurrendMoney.value, totalCurrendMoney.unit);
    }
    public void AddInvestMoney(float value, int unit)
    {
        if (TutorialManager.Instance.IsShowingTutorial) return;
        totalInvestMoney.AddValue(value, unit);
    }

    public void AddTapMoney(float value, int unit)
    {
        if (TutorialManager.Instance.IsShowingTutorial) return;
        totalTapMoney.AddValue(value, unit);
    }

    private void Update()
    {
        // While a renovation runs, both the tap mirror and the save timer stand still, so no
        // write-back happens.
        if (RenovatePanelController.Instance.IsRenovating) return;
        tap = profile.totalTap;

        cnt -= Time.deltaTime;
        if(cnt < 0)
        {
            cnt = 5f;
            UpdateProfile();
        }
        
    }

    /// <summary>
    /// Inverse of LoadProfile: copies each Cost value and unit back into the matching profile
    /// fields.
    /// </summary>
    private void UpdateProfile()
    {
        profile.totalMoney = totalMoney.value;
        profile.unitTotalMoney = totalMoney.unit;

        profile.currendMoney = totalCurrendMoney.value;
        profile.unitCurrendmoney = totalCurrendMoney.unit;

        profile.investMoney = totalInvestMoney.value;
        profile.unitInvestMoney = totalInvestMoney.unit;

        profile.tapMoney = totalTapMoney.value;
        profile.unitTapMoney = totalTapMoney.unit;
    }

    #region GET Data
    /// <summary>
    /// Each getter below looks up one fixed key and returns null when the controller's dictionary
    /// lacks it, instead of throwing KeyNotFoundException.
    /// </summary>
    public ProfileData elfMana
    {
        get
        {
            if (ElfContoller.Instance.dicElf.ContainsKey("mana"))
            { return ElfContoller.Instance.dicElf["mana"]; }
            return null;
        }
    }

    public ProfileData elfMani
    {
        get
        {
            if (ElfContoller.Instance.dicElf.ContainsKey("mani"))
            { return ElfContoller.Instance.dicElf["mani"]; }
            return null;
        }
    }

    public InvestData investTool
    {
        get
        {
            if (InvestContoller.Instance.dicInvest.ContainsKey("tool"))
            { return InvestContoller.Instance.dicInvest["tool"]; }
            return null;
        }
    }

    public InvestData investSeed
    {
        get
        {
            if (InvestContoller.Instance.dicInvest.ContainsKey("seed"))
            { return InvestContoller.Instance.dicInvest["seed"]; }
            return null;
        }
    }

    public InvestData investGift
    {
        get
        {
            if (InvestContoller.Instance.dicInvest.ContainsKey("gift"))
            { return InvestContoller.Instance.dicInvest["gift"]; }
            return null;
        }
    }

    public InvestData investAnimal
    {
        get
        {
            if (InvestContoller.Instance.dicInvest.ContainsKey("animal"))
            { return InvestContoller.Instance.dicInvest["animal"]; }
            return null;
        }
    }

    public InvestData investMedicine
    {
        get
        {
            if (InvestContoller.Instance.dicInvest.ContainsKey("medicine"))
            { return InvestContoller.Instance.dicInvest["medicine"]; }
            return null;
        }
    }

    public InvestData investFlorist
    {
        get
        {
            if (InvestContoller.Instance.dicInvest.ContainsKey("florist"))
            { return InvestContoller.Instance.dicInvest["florist"]; }
            return null;
        }
    }

    public InvestData investCloth
    {
        get
        {
            if (InvestContoller.Instance.dicInvest.ContainsKey("cloth"))
            { return InvestContoller.Instance.dicInvest["cloth"]; }
            return null;
        }
    }

    public InvestData investHouse
    {
        get
        {
            if (InvestContoller.Instance.dicInvest.ContainsKey("house"))
            { return InvestContoller.Instance.dicInvest["house"]; }
            return null;
        }
    }

    public InvestData investCarte
    {
        get
        {
            if (InvestContoller.Instance.dicInvest.ContainsKey("carte"))
            { return InvestContoller.Instance.dicInvest["carte"]; }
            return null;
        }
    }

    public InvestData investCooperative
    {
        get
        {
            if (InvestContoller.Instance.dicInvest.ContainsKey("cooperative"))
            { return InvestContoller.Instance.dicInvest["cooperative"]; }
            return null;
        }
    }

    public InvestData investBookstore
    {
        get
        {
            if (InvestContoller.Instance.dicInvest.ContainsKey("bookstore"))
            { return InvestContoller.Instance.dicInvest["bookstore"]; }
            return null;
        }
    }

    public InvestData investFarm
    {
        get
        {
            if (InvestContoller.Instance.dicInvest.ContainsKey("farm"))
            { return InvestContoller.Instance.dicInvest["farm"]; }
            return null;
        }
    }

    /// <summary>
    /// Same lookup as the getters above, but for any key; returns null when the key is absent.
    /// </summary>
    public InvestData Invest(string str)
    {
        if (InvestContoller.Instance.dicInvest.ContainsKey(str))
        { return InvestContoller.Instance.dicInvest[str]; }
        return null;
    }

    /// <summary>
    /// Walks the invest list from the end and returns the id of the last entry whose level is above
    /// zero; for example, levels 3, 1, 0, 0 give the id at index 1. If no entry has a level, the
    /// first entry's id is returned.
    /// </summary>
    public string CountLastInvest()
    {
        for (int i = InvestContoller.Instance.investProfile.invests.Count-1; i >= 0; i--)
        {
            if (InvestContoller.Instance.investProfile.invests[i].level > 0)
            {
                return InvestContoller.Instance.investProfile.invests[i].id;
            }
        }
        return InvestContoller.Instance.investProfile.invests[0].id;
    }

    /// <summary>
    /// Returns the upgrades object from the upgrade profile as it is.
    /// </summary>
    public UpgradeData firmware
    {
        get
        {
            return UpgradeController.Instance.upgradeProfile.upgrades;
        }
    }
    #endregion
}
