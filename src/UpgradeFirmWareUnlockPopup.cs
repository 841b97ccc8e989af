/*
 * Shows a popup for an unlocked upgrade. On Start, the sprites in upgradeFwList are indexed by the
 * number after the underscore in their names. Open shows the sprite for a level with a localized
 * detail text. It also records which item type and item level that unlock refers to. SwitchItem
 * passes the last recorded pair to UpgradePanel and closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeFirmWareUnlockPopup : Singleton<UpgradeFirmWareUnlockPopup>
{
    private Animator anim;
    public Image showImg;
    public Text detailText;
    public List<Sprite> upgradeFwList = new List<UnityEngine.Sprite>();
    private Dictionary<int, Sprite> lvToSprDic = new Dictionary<int, UnityEngine.Sprite>();
    private int levelItem;
    private string typeButton;

    private readonly string detailKeyStr = "UnlockedUpgradeDetail";

    private void Start()
    {
        anim = GetComponent<Animator>();
        foreach (var item in upgradeFwList)
        {
            // A name such as "name_75" gives the key 75. Each name needs an underscore followed by
            // an integer, and the numbers must differ, or int.Parse or Dictionary.Add throws.
            var lvStr = item.name.Split('_');
            var lv = int.Parse(lvStr[1]);
            lvToSprDic.Add(lv, item);
        }
    }

    public void Open(int lv)
    {
        if (!lvToSprDic.ContainsKey(lv))
        {
            // A level with no sprite shows nothing.
            return;
        }
        var sp = lvToSprDic[lv];
        showImg.sprite = sp;
        // The part of the sprite name before the underscore is the text key for the item's name,
        // which replaces "[item]" in the detail text.
        var itemName = sp.name.Split('_')[0];
        string nameItemStr = TextManager.GetText(itemName);
        string subStr = TextManager.GetText(detailKeyStr);
        detailText.text = subStr.Replace("[item]", nameItemStr);

        // Unlocks come every 15 levels. Levels 15 to 90 give item level 2 and 105 to 180 give
        // level 3, each cycling through console, miniConsoleMana, miniConsoleMani, conveyer, tv
        // and room. Any other level keeps the pair from the previous Open.
        switch (lv)
        {
            case 15:
                levelItem = 2;
                typeButton = "console";
                break;
            case 30:
                levelItem = 2;
                typeButton = "miniConsoleMana";
                break;
            case 45:
                levelItem = 2;
                typeButton = "miniConsoleMani";
                break;
            case 60:
                levelItem = 2;
                typeButton = "conveyer";
                break;
            case 75:
                levelItem = 2;
                typeButton = "tv";
                break;
            case 90:
                levelItem = 2;
                typeButton = "room";
                break;
            case 105:
                levelItem = 3;
                typeButton = "console";
                break;
            case 120:
                levelItem = 3;
                typeButton = "miniConsoleMana";
                break;
            case 135:
                levelItem = 3;
                typeButton = "miniConsoleMani";
                break;
            case 150:
                levelItem = 3;
                typeButton = "conveyer";
                break;
            case 165:
                levelItem = 3;
                typeButton = "tv";
                break;
            case 180:
                levelItem = 3;
                typeButton = "room";
                break;
        }
        anim.SetBool("Show",true);
    }

    public void Close()
    {
        anim.SetBool("Show", false);
    }

    public void SwitchItem()
    {
        // Uses the type and item level from the last Open.
        Singleton<UpgradePanel>.Instance.SwitchItem(typeButton, levelItem);
        Close();
    }
}
