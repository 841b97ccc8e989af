/*
 * Drives the upgrade systems through scripted taps, waits and clicks, and checks the shown texts.
 * Firmware upgrades raise tap income and unlock a console at level 15. Elf training raises tap and
 * per-second income. Double coin, double gem and holding tap change taps and the daily gem cap.
 * Each test builds its own GameRun inside World.Run.
 */
using NorriLix;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class UpgradeTests
    {
        [Fact]
        public void FirmwareUpgradeRaisesTapIncomeAndUnlocksTheConsoleAtLevel15()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                var popup = UpgradeFirmWareUnlockPopup.Instance.GetComponent<Animator>();
                // Ten taps give exactly enough for the first upgrade, which leaves 0.00 money and
                // raises tap income to 2.16.
                game.Run("tap 10", "click UpgradeController.UpgradeFirmware");
                Assert.Equal("LV: 2", game.Text("UpgradePanel/lv"));
                Assert.Equal("2.16", game.Text("UpgradePanel/curIncome"));
                Assert.Equal("0.00 ", game.Text("UIController/moneyText"));
                game.Run("tap 1", "wait 0.5");
                // One tap now adds 2.16, the new income.
                Assert.Equal(2.16, game.Number("UIController/moneyText"));

                // With no money left the upgrade is refused and the level stays at 2.
                game.Run("click UpgradeController.UpgradeFirmware");
                Assert.Equal("LV: 2", game.Text("UpgradePanel/lv"));

                // isBuyUnlimited lets the upgrade go through without money; the loop makes twelve
                // clicks, taking the level from 2 to 14.
                BrowserController.Instance.isBuyUnlimited = true;
                for (int level = 3; level < 15; level++)
                    game.Run("click UpgradeController.UpgradeFirmware");
                Assert.False(popup.GetBool("Show"));
                Assert.Equal("Unlock at LV 15", game.Text("UpgradePanel/console_2/UnlockLv"));
                game.Run("click UpgradeController.UpgradeFirmware");
                Assert.Equal("LV: 15", game.Text("UpgradePanel/lv"));
                Assert.True(popup.GetBool("Show"));
                Assert.Equal("New Console unlocked!", game.Text("UpgradeFirmWareUnlockPopup/detailText"));
                // Text returns null once the lock label is gone.
                Assert.Null(game.Text("UpgradePanel/console_2/UnlockLv"));
                Assert.True(Button("console_2").switchBt.interactable);

                // SwitchItem closes the popup, stores console level 2 and marks console_2 as
                // current: correct sprite and not clickable, while console_1 goes back to the
                // switch sprite.
                game.Run("click UpgradeFirmWareUnlockPopup.SwitchItem");
                Assert.False(popup.GetBool("Show"));
                Assert.Equal(2, ((FirmwareSwitchProfile)Local.GetProfile(typeof(FirmwareSwitchProfile))).consoleLv);
                Assert.Equal("correctSpr", Button("console_2").switchImg.sprite.name);
                Assert.False(Button("console_2").switchBt.interactable);
                Assert.Equal("switchSpr", Button("console_1").switchImg.sprite.name);
                Assert.Equal("Unlock at LV 30", game.Text("UpgradePanel/miniConsoleMana_2/UnlockLv"));
            });
        }

        /// <summary>
        /// Looks up a switch button by its object name; List.Find gives null when none matches.
        /// </summary>
        static FirmeareButtonSwitch Button(string name)
        {
            return UpgradePanel.Instance.buttons.Find(b => b.name == name);
        }

        [Fact]
        public void TrainingElvesRaisesTapAndSecondIncome()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                // 99 money is not enough to train mana, so the level stays 0 and no money is
                // spent.
                game.Run("tap 99", "click ElfContoller.Train mana");
                Assert.Equal("0", game.Text("ElfContoller/manaPanel/lv"));
                Assert.Equal(99, game.Number("UIController/moneyText"));

                // The hundredth tap makes the training affordable.
                game.Run("tap 1", "click ElfContoller.Train mana");
                Assert.Equal("1", game.Text("ElfContoller/manaPanel/lv"));
                game.Run("wait 2");
                // The baseline is read after the wait so that the per-second income earned before
                // it is not counted.
                double before = game.Number("UIController/moneyText");
                game.Run("tap 10", "wait 0.5");
                // (1 firmware + 2.2 mana) × 1.01 bonus a tap
                Assert.InRange(game.Number("UIController/moneyText") - before, 32.3, 33.4);

                game.Run("wait 3");
                // Mana at level 1 alone gives 1.10 a second.
                Assert.Equal("1.10 ", game.Text("UIController/investmentText"));
                game.Run("tap 45", "click ElfContoller.Train mani", "wait 2");
                Assert.Equal("1", game.Text("ElfContoller/maniPanel/lv"));
                // (1.1 mana + 3.3 mani) × 1.01 mani bonus
                Assert.Equal("4.44 ", game.Text("UIController/investmentText"));
            });
        }

        [Fact]
        public void DoubleCoinDoublesTapsAndDoubleGemDoublesTheParcelGemCap()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                game.Run("click SpecialAbilitiesController.SetDoubleCoin", "tap 3", "wait 0.5");
                Assert.Equal(6, game.Number("UIController/moneyText"));

                game.Run("click PlayerInfoManager.ResetDailyGemBox", "click CollectCoin.SetCollectGemBox 25");
                Assert.True(PlayerInfoManager.Instance.isMaxGemForBox);

                // Under double gem, 25 gems no longer reach the daily cap, but a second 25 does,
                // so the cap is 50. The shown 75 is the 25 from the first round plus these 50.
                game.Run("click SpecialAbilitiesController.SetDoubleGem", "click PlayerInfoManager.ResetDailyGemBox",
                    "click CollectCoin.SetCollectGemBox 25");
                Assert.False(PlayerInfoManager.Instance.isMaxGemForBox);
                game.Run("click CollectCoin.SetCollectGemBox 25");
                Assert.True(PlayerInfoManager.Instance.isMaxGemForBox);
                Assert.Equal("75", game.Text("UIController/rubeText"));
            });
        }

        [Fact]
        public void HoldingTapGivesHundredTapsASecondWhileItsTimeRuns()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                // SetHoldigTap starts the timer and shows 100 as the tap amount.
                game.Run("click SpecialAbilitiesController.SetHoldigTap", "wait 1");
                Assert.Equal("298", game.Text("SpecialTapManager/holdingTapUI/timeText"));
                Assert.Equal("100", game.Text("SpecialTapManager/holdingTapUI/amountText"));

                game.Run("hold 1", "wait 0.5");
                // One second of holding gives about 100 money.
                Assert.InRange(game.Number("UIController/moneyText"), 99, 101);

                game.Run("wait 300");
                // After 300 more seconds the timer label is gone, and holding no longer adds
                // money.
                Assert.Null(game.Text("SpecialTapManager/holdingTapUI/timeText"));
                game.Run("hold 1", "wait 0.5");
                Assert.InRange(game.Number("UIController/moneyText"), 99, 101);
            });
        }
    }
}
