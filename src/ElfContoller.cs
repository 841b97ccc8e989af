using System.Collections.Generic;
using NorriLix;
using UnityEngine;

/// <summary>
/// The two elves: mana raises the income per tap and mani the income per second, each by its
/// bonus percent per level, and both add their own income. Training buys an elf's next level.
/// </summary>
public class ElfContoller : Singleton<ElfContoller>
{
    public Elf manaConfig;
    public Elf maniConfig;
    public ElfProfile elfProfile;
    public Dictionary<string, ProfileData> dicElf = new Dictionary<string, ProfileData>();
    /// <summary>
    /// Multipliers, e.g. level 3 with rateBonus 5 gives 1.15.
    /// </summary>
    public float bonusClick = 1;
    public float bonusIncomePerSec = 1;
    public ElfPanel manaPanel;
    public ElfPanel maniPanel;

    /// <summary>
    /// The profile and its entries must exist before InvestContoller and UpgradeController sum
    /// the elves' income in their Start.
    /// </summary>
    void Awake()
    {
        elfProfile = Local.GetProfile(typeof(ElfProfile)) as ElfProfile;
        ElfConfig config = Local.GetConfig(typeof(ElfConfig)) as ElfConfig;
        foreach (Elf elf in config.elfs)
        {
            if (elf.id == "mana")
                manaConfig = elf;
            else if (elf.id == "mani")
                maniConfig = elf;
        }
        CheckProfile();
    }

    void Start()
    {
        CheckProfile();
        Singleton<ElfAnimationController>.Instance.ElfManaDisble();
        if (dicElf["mana"].level > 0)
            Singleton<ElfAnimationController>.Instance.ElfManaEnable();
        Singleton<ElfAnimationController>.Instance.ElfManiDisble();
        if (dicElf["mani"].level > 0)
            Singleton<ElfAnimationController>.Instance.ElfManiEnable();
        manaPanel.SetUI(dicElf["mana"]);
        maniPanel.SetUI(dicElf["mani"]);
    }

    /// <summary>
    /// Creates a missing elf at level 0 (a first run, or a renovation cleared the profile) and
    /// rebuilds the lookup and the bonuses.
    /// </summary>
    void CheckProfile()
    {
        AddIfMissing(manaConfig);
        AddIfMissing(maniConfig);
        dicElf.Clear();
        foreach (ProfileData data in elfProfile.elfs)
            dicElf[data.id] = data;
        UpdateBonus();
    }

    void AddIfMissing(Elf config)
    {
        if (elfProfile.elfs.Exists(e => e.id == config.id))
            return;
        ProfileData data = new ProfileData();
        data.id = config.id;
        data.level = 0;
        CalculatorUnit.UpdateUnit(config.basePrice, 0, out data.price, out data.priceUnit);
        elfProfile.elfs.Add(data);
    }

    void UpdateBonus()
    {
        bonusClick = 1 + dicElf["mana"].level * manaConfig.rateBonus / 100f;
        bonusIncomePerSec = 1 + dicElf["mani"].level * maniConfig.rateBonus / 100f;
    }

    /// <summary>
    /// The train button: id is "mana" or "mani".
    /// </summary>
    public void Train(string id)
    {
        CheckProfile();
        Elf config;
        if (id == "mana")
            config = manaConfig;
        else if (id == "mani")
            config = maniConfig;
        else
            return;
        ProfileData data = dicElf[id];

        if (!Singleton<BrowserController>.Instance.isBuyUnlimited && !Singleton<PlayerInfoManager>.Instance.ReduceMoney(data.price, data.priceUnit))
            return;

        Grow(ref data.incomePerSec, ref data.incomePerSecUnit, config.baseIncomePerSec, config.rateIncome);
        Grow(ref data.incomePerClick, ref data.incomePerClickUnit, config.baseIncomePerClick, config.rateIncome);
        data.price = config.basePrice * Mathf.Pow(config.ratePrice, data.level + 1);
        CalculatorUnit.UpdateUnit(data.price, 0, out data.price, out data.priceUnit);
        data.level++;
        UpdateBonus();

        if (id == "mana")
        {
            manaPanel.SetUI(data);
            Singleton<ElfAnimationController>.Instance.ElfManaEnable();
        }
        else
        {
            maniPanel.SetUI(data);
            Singleton<ElfAnimationController>.Instance.ElfManiEnable();
        }
        Singleton<InvestContoller>.Instance.UpdateIncomePerSec();
        Singleton<UpgradeController>.Instance.UpdateIncomePreClick();
        Local.SaveProfile();
    }

    /// <summary>
    /// Grows an income as InvestContoller grows a shop's: above unit 3 only the rate applies; at
    /// or below, the value is flattened to unit 0 so the flat base can be added first. The result
    /// is normalised into larger units.
    /// </summary>
    static void Grow(ref float value, ref int unit, float baseValue, float rate)
    {
        if (unit > 3)
        {
            value *= rate;
        }
        else
        {
            value = (value * Mathf.Pow(1000, unit) + baseValue) * rate;
            unit = 0;
        }
        CalculatorUnit.UpdateUnit(value, unit, out value, out unit);
    }
}
