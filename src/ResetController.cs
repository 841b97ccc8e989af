/*
 * Resets the player's progress for a renovation. GetData loads the profiles and the invest config
 * from Local once and caches them, using factorySystem as the loaded marker, and each public entry
 * calls it first. Reset clears the factory, investments, elves, firmware, tasks, upgrades and
 * achievements. It then bumps the renovation count, reloads FactorySystem, reports the count to
 * achievements and resets the player last. ResetToolShop restores only the first investment.
 */
using NorriLix;
using UnityEngine;

public class ResetController : MonoBehaviour
{
    static FactorySystemProfile factorySystem;
    static InvestProfile invest;
    static InvestConfig investCF;
    static FirmwareSwitchProfile firmware;
    static PlayerProfile player;
    static TaskProfile task;
    static UpgradeProfile upgrade;
    static ElfProfile elf;

    static void GetData()
    {
        // Only factorySystem is checked, so all eight references load together on the first call.
        if(factorySystem == null)
        {
            factorySystem = Local.GetProfile(typeof(FactorySystemProfile)) as FactorySystemProfile;
            invest = Local.GetProfile(typeof(InvestProfile)) as InvestProfile;
            investCF = Local.GetConfig(typeof(InvestConfig)) as InvestConfig;
            firmware = Local.GetProfile(typeof(FirmwareSwitchProfile)) as FirmwareSwitchProfile;
            player = Local.GetProfile(typeof(PlayerProfile)) as PlayerProfile;
            task = Local.GetProfile(typeof(TaskProfile)) as TaskProfile;
            upgrade = Local.GetProfile(typeof(UpgradeProfile)) as UpgradeProfile;
            elf = Local.GetProfile(typeof(ElfProfile)) as ElfProfile;
        }
    }

    public static void Reset()
    {
        GetData();
        factorySystem.Reset();
        ResetInvest();
        ResetElf();
        firmware.Reset();
        task.Reset();
        upgrade.Reset();
        Singleton<AchievementManager>.Instance.Reset();
        // Incremented after factorySystem.Reset and before LoadProfile, so the reloaded system and
        // the achievement target both see the new count.
        factorySystem.renovateCount++;
        Singleton<FactorySystem>.Instance.LoadProfile();
        Singleton<AchievementManager>.Instance.SetProcessTarget(AchievementType.renovate, factorySystem.renovateCount, false);
        player.Reset();
    }
    
    static void ResetInvest()
    {
        // Each entry is restored from its config entry by id. Level and levelOff take the config
        // level, and price takes the base price. Price unit, income and income unit go to zero
        // before ConvestInvestData runs.
        for (int i = 0; i < invest.invests.Count; i++)
        {
            InvestData _invest = invest.invests[i];
            Invest _investCF = investCF.GetInvestById(_invest.id);
            _invest.id = _investCF.id;
            _invest.level = _investCF.level;
            _invest.levelOff = _investCF.level;
            _invest.price = _investCF.basePrice;
            _invest.priceUnit = 0;
            _invest.income = 0f;
            _invest.incomeUnit = 0;
            _invest.ConvestInvestData();
        }
    }

    static void ResetElf()
    {
        elf.elfs.Clear();
    }

    public static void ResetToolShop()
    {
        GetData();
        // Touches only the first investment; an empty list throws here.
        InvestData _invest = invest.invests[0];
        Invest _investCF = investCF.GetInvestById(_invest.id);
        _invest.id = _investCF.id;
        _invest.level = _investCF.level;
        _invest.levelOff = _investCF.level;
        _invest.price = _investCF.basePrice;
        _invest.priceUnit = 0;
        _invest.income = 0f;
        _invest.incomeUnit = 0;
        _invest.ConvestInvestData();
    }
}
