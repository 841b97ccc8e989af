/*
 * Shows one firmware level's stats and keeps a row of switch buttons in step with a saved profile
 * that records which level of each item is displayed. SetUI stores the level and fills the texts.
 * SwitchItem writes a choice into the profile, saves it and refreshes the switched scene objects.
 * Both end by redrawing the buttons: locked below the button's unlock level, marked when the
 * button's level is the one in use, and switchable otherwise.
 */
using System.Collections.Generic;
using NorriLix;
using UnityEngine.UI;

/// <summary>
/// The firmware upgrade panel: level, income, next income and price, and the switch buttons that
/// pick which level of each item shows.
/// </summary>
public class UpgradePanel : Singleton<UpgradePanel>
{
    public Text lv;
    public Text curIncome;
    public Text nextIncome;
    public Text cost;
    public List<FirmeareButtonSwitch> buttons = new List<FirmeareButtonSwitch>();

    FirmwareSwitchProfile switchProfile;
    int firmwareLevel;

    void Awake()
    {
        // SwitchItem and GetLevel both read and write this same profile object, so it has to be
        // fetched before either of them runs.
        switchProfile = Local.GetProfile(typeof(FirmwareSwitchProfile)) as FirmwareSwitchProfile;
    }

    public void SetUI(UpgradeData data, Cost next)
    {
        firmwareLevel = data.level;
        // The [x] placeholder in the localized template takes the level; for level 3 with no table
        // entry for the key, the text is "LV: 3".
        lv.text = TextManager.GetText("LV: [x]").Replace("[x]", data.level + string.Empty);
        curIncome.text = data.income.ToString("#,##0.00") + data.incomeUnit.GetUnit();
        nextIncome.text = next.value.ToString("#,##0.00") + next.unit.GetUnit();
        cost.text = data.price.ToString("#,##0.00") + data.priceUnit.GetUnit();
        UpdateButtons();
    }

    public void SwitchItem(string type, int level)
    {
        switch (type)
        {
            case "console":
                switchProfile.consoleLv = level;
                break;
            case "miniConsoleMana":
                switchProfile.miniConsoleManaLv = level;
                break;
            case "miniConsoleMani":
                switchProfile.miniConsoleManiLv = level;
                break;
            case "conveyer":
                switchProfile.conveyerLv = level;
                break;
            case "tv":
                switchProfile.tv = level;
                break;
            case "room":
                switchProfile.roomLv = level;
                break;
            // An unknown type returns before anything is saved, so the profile and the buttons
            // stay unchanged.
            default:
                return;
        }
        Local.SaveProfile();
        Singleton<ImageSwitchForUpgrade>.Instance.UpdateObject();
        UpdateButtons();
    }

    void UpdateButtons()
    {
        foreach (FirmeareButtonSwitch button in buttons)
        {
            if (firmwareLevel < button.lvUnlock)
            {
                button.SetUIButtonLock();
            }
            else if (GetLevel(button.typeButton) == button.level)
            {
                button.SetUIButtonCorrect();
            }
            else
            {
                button.SetUIButtonSwitch();
            }
        }
    }

    int GetLevel(string type)
    {
        switch (type)
        {
            case "console":
                return switchProfile.consoleLv;
            case "miniConsoleMana":
                return switchProfile.miniConsoleManaLv;
            case "miniConsoleMani":
                return switchProfile.miniConsoleManiLv;
            case "conveyer":
                return switchProfile.conveyerLv;
            case "tv":
                return switchProfile.tv;
            case "room":
                return switchProfile.roomLv;
        }
        // An unrecognised button type reads as level 0.
        return 0;
    }
}
