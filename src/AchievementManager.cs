using NorriLix;

/// <summary>
/// Keeps achievement progress in its saved profile. Nothing lists or rewards achievements.
/// </summary>
public class AchievementManager : Singleton<AchievementManager>
{
    AchievementProfile profile;

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        profile = Local.GetProfile(typeof(AchievementProfile)) as AchievementProfile;
    }

    public void SetProcessTarget(AchievementType type, int value, bool save)
    {
        AchievementProgress entry = profile.progress.Find(p => p.type == type);
        if (entry == null)
        {
            entry = new AchievementProgress { type = type };
            profile.progress.Add(entry);
        }
        entry.value = value;
        if (save)
        {
            Local.SaveProfile();
        }
    }

    /// <summary>
    /// Called on every earning with the current money total; saved with the next profile save.
    /// </summary>
    public void CheckMoneyAchievement(float value, int unit)
    {
        profile.money = value;
        profile.moneyUnit = unit;
    }

    public void CheckAllInvest()
    {
        int count = 0;
        foreach (InvestData invest in Singleton<InvestContoller>.Instance.investProfile.invests)
        {
            if (invest.level > 0)
            {
                count++;
            }
        }
        profile.investCount = count;
        Local.SaveProfile();
    }

    /// <summary>
    /// A renovation clears every progress but the renovation count.
    /// </summary>
    public void Reset()
    {
        profile.progress.RemoveAll(p => p.type != AchievementType.renovate);
        profile.money = 0;
        profile.moneyUnit = 0;
        profile.investCount = 0;
    }

    public void ResetMoney()
    {
        profile.money = 0;
        profile.moneyUnit = 0;
        Local.SaveProfile();
    }
}
