/*
 * Tests renovating: what it resets and what it keeps, the decoration it can unlock, and switching
 * between owned decorations. Each test runs a fresh GameRun and checks levels, money and texts on
 * screen. The level-200 test runs twice on the same saved data to show that the decoration and
 * renovate count outlast a restart.
 */
using System.Linq;
using NorriLix;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RenovateTests
    {
        const string Topic = "RenovatePanelController/topicText";

        static bool AfterRenovatePopupShown()
        {
            return PopupAfterRenovateScript.Instance.GetComponent<Animator>().GetBool("Show");
        }

        static GameObject Decoration(string id)
        {
            // Matches by object name, so the ids used in the tests must be the decoration objects'
            // names.
            return DecorateController.Instance.decorateObjList.Find(o => o.name == id);
        }

        [Fact]
        public void RenovateStartsOverButKeepsGems()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                ((PlayerProfile)Local.GetProfile(typeof(PlayerProfile))).gem = 5;
                // 130 taps pay for a shop level, a firmware upgrade and mana training, giving
                // non-zero levels to check after the reset.
                game.Run("tap 130", "click InvestContoller.ShowShop ToolShop", "click InvestContoller.UpgradeShop",
                    "click UpgradeController.UpgradeFirmware", "click ElfContoller.Train mana", "wait 2");
                Assert.Equal("1", game.Text("InvestContoller/investButton1/lvText"));
                Assert.Equal("LV: 2", game.Text("UpgradePanel/lv"));
                Assert.Equal("1", game.Text("ElfContoller/manaPanel/lv"));
                Assert.NotNull(game.Text("TaskContoller/taskPanel/lbQuest"));

                // CheckRenovate only raises the warning; the reset happens on its Renovate button.
                game.Run("click RenovatePanelController.CheckRenovate");
                Assert.True(PopupRenovateWarningController.Instance.anim.GetBool("Show"));
                game.Run("click PopupRenovateWarningController.Renovate", "wait 1");
                Assert.True(AfterRenovatePopupShown());
                Assert.Equal("RENOVATE (1 times) - Coin Bonus +0%", game.Text(Topic));
                Assert.Equal("0.00 ", game.Text("UIController/moneyText"));
                // Gems are the one balance kept: the 5 set above survive the reset.
                Assert.Equal("5", game.Text("UIController/rubeText"));
                Assert.Equal("0", game.Text("InvestContoller/investButton1/lvText"));
                Assert.Equal("LV: 1", game.Text("UpgradePanel/lv"));
                Assert.Equal("0", game.Text("ElfContoller/manaPanel/lv"));
                Assert.Null(TaskContoller.Instance.taskProfile.task);
                Assert.Equal(0, FactorySystem.Instance.TotalTap);
                // With no decoration owned, the first renovate's bonus is +0%.
                Assert.Empty(RenovatePanelController.Instance.DecoProfile.decorationList);
            });
        }

        [Fact]
        public void RenovatingAtLevel200UnlocksADecorationThatIsKept()
        {
            string dir = World.Run(() =>
            {
                using var game = new GameRun();
                // Four of the five are owned, so the draw can only give the statue.
                RenovatePanelController.Instance.DecoProfile.decorationList.AddRange(new[] { "painting", "clock", "plant", "carpet" });
                // A firmware level of 200 is what the unlock below needs; Renovate is clicked
                // directly, without the warning.
                UpgradeController.Instance.firmwareData.level = 200;
                game.Run("click RenovatePanelController.Renovate", "wait 7");
                Assert.Equal("You unlocked the Golden Statue!", game.Text("PopupDecorateScript/detailText"));
                // The after-renovate popup waits until the decoration popup is closed.
                Assert.False(AfterRenovatePopupShown());
                game.Run("click PopupDecorateScript.Close", "wait 1");
                Assert.True(AfterRenovatePopupShown());
                Assert.Equal("LV: 1", game.Text("UpgradePanel/lv"));
                // Quit before returning, so the second run starts from what this run saved.
                game.Quit();
            });
            World.Run(() =>
            {
                using var game = new GameRun();
                game.Run("tap 10", "wait 0.5");
                // Ten taps with a +40% bonus give 10 × 1.4 = 14.
                Assert.Equal(14, game.Number("UIController/moneyText"));
                game.Run("click RenovatePanelController.Renovate", "wait 1");
                Assert.Equal("RENOVATE (2 times) - Coin Bonus +40%", game.Text(Topic));
            }, dir);
        }

        [Fact]
        public void SwitchKeepsOneDecorationActivePerPosition()
        {
            World.Run(() =>
            {
                // Written before GameRun starts, so the loaded scene reads these lists.
                var profile = (DecorationProfile)Local.GetProfile(typeof(DecorationProfile));
                profile.decorationList.AddRange(new[] { "painting", "clock" });
                profile.activeList.Add("painting");
                using var game = new GameRun();
                Assert.True(Decoration("painting").activeSelf);
                Assert.False(Decoration("clock").activeSelf);

                // The second decoration item switches its position to the clock, replacing the
                // painting in activeList.
                game.Run("click decoratePF(Clone)#2.Switch");
                Assert.Equal(new[] { "clock" }, profile.activeList);
                Assert.False(Decoration("painting").activeSelf);
                Assert.True(Decoration("clock").activeSelf);
                var buttons = Host.Objects.Where(o => o.name == "decoratePF(Clone)")
                    .Select(o => o.GetComponent<DecorateInfoScript>().switchBt.interactable);
                Assert.Equal(new[] { true, false, false, false, false }, buttons);

                // Every owned decoration counts toward the bonus, shown or not.
                Assert.Equal("RENOVATE (0 times) - Coin Bonus +10%", game.Text(Topic));
                game.Run("tap 10", "wait 0.5");
                // Ten taps at +10% give 11.
                Assert.Equal(11, game.Number("UIController/moneyText"));
            });
        }
    }
}
