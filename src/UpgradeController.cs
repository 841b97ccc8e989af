using UnityEngine;
using NorriLix;

public class UpgradeController : Singleton<UpgradeController>
{
    /// <summary>
    /// Reaching exactly this level after a purchase opens the renovate recommendation panel.
    /// </summary>
    private readonly int maxLevel = 200;
    public UpgradePanel upgradePanel;
    public Animator renovateRecomandPanel;
    public Animator abilityButton;
    public UpgradeConfig upgradeConfig;
    public UpgradeProfile upgradeProfile;
    public UpgradeData firmwareData = new UpgradeData();

    private Cost _nextincome = new Cost();
    /// <summary>
    /// Previews the income the next upgrade will give, using the same formula as the income step in
    /// UpgradeFirmware. Every call clears and refills one shared Cost and returns that same
    /// instance. Example: income 2, unit 1, constIncom 5, variantIncom 1.1 gives (2*1000+5)*1.1 =
    /// 2205.5 in unit 0.
    /// </summary>
    public Cost NextIncome
    {
        get
        {
            _nextincome.Clear();
            if (firmwareData.incomeUnit > 3)
            {
                _nextincome.AddValue(firmwareData.income * variantIncom, firmwareData.incomeUnit);
            }
            else
            {
                _nextincome.AddValue((firmwareData.income * Mathf.Pow(1000, firmwareData.incomeUnit) + constIncom) * variantIncom, 0);
            }
            return _nextincome;
        }
    }
    private int constIncom;
    private int constPrice;
    private float variantIncom;
    private float variantPrite;

    public Cost SumIncomePreClick = new Cost();
    /// <summary>
    /// Per-click income is the firmware income plus each elf's per-click income.
    /// InvestmentController is refreshed afterwards so its totals see the new sum.
    /// </summary>
    public void UpdateIncomePreClick()
    {
        SumIncomePreClick.Clear();
        SumIncomePreClick.AddValue(upgradeProfile.upgrades.income, upgradeProfile.upgrades.incomeUnit);
        foreach (var itemElf in ElfContoller.Instance.elfProfile.elfs)
        {
            SumIncomePreClick.AddValue(itemElf.incomePerClick, itemElf.incomePerClickUnit);
        }
        InvestmentController.Instance.UpdateAllIncome();
    }

    public float cntUpgradeLastTime;
    /// <summary>
    /// Profile and config are fetched here so they already exist when Start calls LoadData.
    /// </summary>
    private void Awake()
    {
        upgradeProfile = Local.GetProfile(typeof(UpgradeProfile)) as UpgradeProfile;
        upgradeConfig = Local.GetConfig(typeof(UpgradeConfig)) as UpgradeConfig;
    }
    private void Start()
    {
        LoadData();
        // The 600-second idle countdown is reset on every purchase.
        cntUpgradeLastTime = 600;
    }
    private void Update()
    {
        cntUpgradeLastTime -= Time.deltaTime;
        // While the TAP special is active, the countdown keeps falling below zero, so the button
        // animation fires on the first frame after TAP ends.
        if (cntUpgradeLastTime <= 0 && SpecialManager.Instance.currentTap!=SpecialType.TAP)
        {
            cntUpgradeLastTime = 600;
            Debug.Log("KHJJHKHKHKHKGJFJGHJDUITIU");
            abilityButton.SetTrigger("Play");
        }
    }
    private void LoadData()
    {
        // Level 0 marks a fresh profile. The firmware data is seeded from the config entry with id
        // "firmware" and level 1, with both units forced to the base unit.
        if (upgradeProfile.upgrades.level == 0)
        {
            foreach (Upgrade item_upgrade in upgradeConfig.upgrades)
            {
                if (item_upgrade.id == "firmware" && item_upgrade.level == 1)
                {
                    firmwareData.id = item_upgrade.id;
                    firmwareData.income = item_upgrade.income;
                    firmwareData.level = item_upgrade.level;
                    firmwareData.price = item_upgrade.price;
                    firmwareData.incomeUnit = 0;
                    firmwareData.priceUnit = 0;
                    upgradeProfile.upgrades = firmwareData;
                }
            }
        }
        else
        {
            firmwareData = upgradeProfile.upgrades;
        }
        // The constants come from the first config entry, whatever its id.
        constIncom = upgradeConfig.upgrades[0].income;
        constPrice = upgradeConfig.upgrades[0].price;
        // Percentages become multipliers, so a variantIncom of 10 gives 1.1.
        variantIncom = upgradeConfig.upgrades[0].variantIncom * 0.01f + 1;
        variantPrite = upgradeConfig.upgrades[0].variantPrite * 0.01f + 1;
        ShowUpgrade();
        Local.SaveProfile();
        UpdateIncomePreClick();
    }

    public void UpgradeFirmware()
    {
        // With unlimited buying, no money is taken. Otherwise a failed payment leaves everything
        // unchanged.
        if (!BrowserController.Instance.isBuyUnlimited && !PlayerInfoManager.Instance.ReduceMoney(firmwareData.price, firmwareData.priceUnit))
            return;
        cntUpgradeLastTime = 600;
        firmwareData.level++;
        if (firmwareData.incomeUnit > 3)
        {
            firmwareData.income = firmwareData.income * variantIncom;
        }
        else
        {
            firmwareData.income = firmwareData.income * Mathf.Pow(1000, firmwareData.incomeUnit) + constIncom;
            firmwareData.income = firmwareData.income * variantIncom;
            firmwareData.incomeUnit = 0;
        }
        if (firmwareData.priceUnit > 3)
        {
            firmwareData.price = firmwareData.price * variantPrite;
        }
        else
        {
            // For units up to 3, the price is flattened to the base unit and the constant is added
            // after scaling. Example: price 100, variant 1.1, constPrice 5 gives 115.
            firmwareData.price = firmwareData.price * variantPrite * Mathf.Pow(1000, firmwareData.priceUnit) + constPrice;
            firmwareData.priceUnit = 0;
        }
        firmwareData = firmwareData.ConvestUpgradeData();
        upgradeProfile.upgrades = firmwareData;
        ShowUpgrade();
        UpdateIncomePreClick();
        Local.SaveProfile();

        //show upgrade popup
        Singleton<UpgradeFirmWareUnlockPopup>.Instance.Open(firmwareData.level);

        if (firmwareData.level == maxLevel)
            renovateRecomandPanel.SetBool("Show", true);
    }
    public void ShowUpgrade()
    {
        upgradePanel.SetUI(firmwareData, NextIncome);
    }
    /// <summary>
    /// A new profile has level 0, so LoadData reseeds it from config and saves it.
    /// </summary>
    public void ResetData()
    {
        upgradeProfile = new UpgradeProfile();
        LoadData();
        Local.SaveProfile();
    }
    public void HidePopup()
    {
        renovateRecomandPanel.SetBool("Show", false);
    }
}
