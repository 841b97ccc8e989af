/*
 * End-to-end economy tests drive the game through GameRun script commands (tap, hold, wait, pause,
 * click) and read UI text by object path, with Number parsing the shown value. They cover tap
 * income and the auto tapper, buying shop levels and their per-second income, the panel shown when
 * money is short, offline earning levels bought with gems, the offline payout on return, and
 * money, gems and shop level surviving a quit. Gems are set directly on the local PlayerProfile
 * before any action that needs them.
 */
using NorriLix;
using Xunit;

namespace Tests
{
    public class EconomyTests
    {
        [Fact]
        public void TapsPayAndHoldingPaysOnlyWithAutoTap()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                // Money is formatted with two decimals and a trailing space, and these exact
                // strings are matched throughout.
                Assert.Equal("0.00 ", game.Text("UIController/moneyText"));
                game.Run("tap 5", "wait 0.5");
                // Five taps give 5, so each tap pays 1.
                Assert.Equal(5, game.Number("UIController/moneyText"));

                game.Run("hold 2", "wait 0.5");
                // Holding without the auto tapper pays nothing.
                Assert.Equal(5, game.Number("UIController/moneyText"));

                game.Run("click SpecialAbilitiesController.SetAutoTapper", "hold 2");
                Assert.Equal("15 Tap/s", game.Text("TapScript/tapPerSecText"));
                game.Run("wait 0.5");
                // With the auto tapper, holding for 2 s at 15 taps per second gives 5 + 15 × 2 =
                // 35; the range allows one tap either way.
                Assert.InRange(game.Number("UIController/moneyText"), 34, 36);
            });
        }

        [Fact]
        public void BoughtShopPaysItsIncomeEverySecond()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                // Ten taps pay exactly the 10 that level 1 of ToolShop costs, and that level earns
                // 1.10 per second.
                game.Run("tap 10", "click InvestContoller.ShowShop ToolShop", "click InvestContoller.UpgradeShop", "wait 0.1");
                Assert.Equal("1.10 ", game.Text("UIController/investmentText"));
                double before = game.Number("UIController/moneyText");
                game.Run("wait 10");
                // Ten seconds at 1.1 per second is 11; the range allows about one income tick more
                // or less.
                Assert.InRange(game.Number("UIController/moneyText") - before, 9.9, 12.1);
            });
        }

        [Fact]
        public void BuyingAShopLevelSpendsMoneyOrOpensTheNoMoneyPanel()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                // The panel's animator is read directly; its "Open" bool shows whether the panel
                // is visible.
                var panel = NoMoneyPanel.Instance.anim;
                game.Run("tap 10", "click InvestContoller.ShowShop ToolShop");
                Assert.Equal("LV: 0", game.Text("InvestContoller/panelShop/lv"));
                Assert.Equal(10, game.Number("InvestContoller/panelShop/cost"));

                game.Run("click InvestContoller.UpgradeShop");
                Assert.Equal("LV: 1", game.Text("InvestContoller/panelShop/lv"));
                Assert.Equal("1", game.Text("InvestContoller/investButton1/lvText"));
                Assert.Equal(10.7, game.Number("InvestContoller/panelShop/cost"), 3);
                Assert.Equal("0.00 ", game.Text("UIController/moneyText"));
                Assert.False(panel.GetBool("Open"));

                // With no money left, the upgrade changes neither level, cost nor money, and only
                // opens the no-money panel.
                game.Run("click InvestContoller.UpgradeShop");
                Assert.Equal("LV: 1", game.Text("InvestContoller/panelShop/lv"));
                Assert.Equal(10.7, game.Number("InvestContoller/panelShop/cost"), 3);
                Assert.Equal("0.00 ", game.Text("UIController/moneyText"));
                Assert.True(panel.GetBool("Open"));
                game.Run("wait 1.9");
                Assert.True(panel.GetBool("Open"));
                game.Run("wait 0.2");
                // The panel closes by itself between 1.9 and 2.1 seconds after opening.
                Assert.False(panel.GetBool("Open"));

                // 11 taps cover the 10.7 cost of level 2, so the new cost 11.449 shows in both the
                // shop panel and the invest button.
                game.Run("tap 11", "click InvestContoller.UpgradeShop");
                Assert.Equal("11.449 ", game.Text("InvestContoller/panelShop/cost"));
                Assert.Equal("11.449 ", game.Text("InvestContoller/investButton1/moneyText"));
            });
        }

        [Fact]
        public void OfflineEarningLevelIsBoughtWithGems()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                ((PlayerProfile)Local.GetProfile(typeof(PlayerProfile))).gem = 12;
                game.Run("tap 10", "click InvestContoller.ShowShop ToolShop", "click InvestContoller.UpgradeShop");
                // Before any offline level is bought, the shop shows this text and the gem button
                // is enabled.
                Assert.Equal("No Current Offline Earning", game.Text("InvestContoller/panelShop/notBuyYetOfflineText"));
                Assert.True(InvestContoller.Instance.panelShop.upgradeOfflineBT.interactable);

                game.Run("click InvestContoller.UpgradeOfflineShop");
                // The first offline level costs 5 gems (12 to 7) and gives 30, with 60 at the next
                // level.
                Assert.Equal("7", game.Text("UIController/rubeText"));
                Assert.Equal("Offline Earning LV: 1", game.Text("InvestContoller/panelShop/lvOffline"));
                Assert.Equal("30", game.Text("InvestContoller/panelShop/curTimeOffline"));
                Assert.Equal("60", game.Text("InvestContoller/panelShop/nextTimeOffline"));
                Assert.Equal(1, InvestContoller.Instance.dicInvest["tool"].levelOff);

                game.Run("click InvestContoller.UpgradeOfflineShop");
                // The second purchase takes another 5 gems (7 to 2); a third click is refused, and
                // this is the text GameRun.Run returns for a disabled button.
                Assert.Equal("InvestContoller.UpgradeOfflineShop: the button is disabled\n", game.Run("click InvestContoller.UpgradeOfflineShop"));
                Assert.Equal("2", game.Text("UIController/rubeText"));
                Assert.Equal(2, InvestContoller.Instance.dicInvest["tool"].levelOff);
            });
        }

        [Fact]
        public void ReturningPaysOfflineIncomeAfterTheCoinBlast()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                ((PlayerProfile)Local.GetProfile(typeof(PlayerProfile))).gem = 5;
                // pause 600 stands for 600 seconds away, after which the offline popup must be
                // open.
                game.Run("tap 10", "click InvestContoller.ShowShop ToolShop", "click InvestContoller.UpgradeShop",
                    "click InvestContoller.UpgradeOfflineShop", "pause 600");
                // 1.1/s × 0.1 offline share × levelOff 1 × 600 s
                Assert.Equal("You got 66.00  from your shops while offline.", game.Text("InvestOfflineController/detailText"));
                Assert.Contains(PageType.InvestOffline, CanvasManager.Instance.openPopups);

                game.Run("wait 0.1");
                double before = game.Number("UIController/moneyText");
                game.Run("click InvestOfflineController.Close", "wait 1.3");
                Assert.DoesNotContain(PageType.InvestOffline, CanvasManager.Instance.openPopups);
                // Right after closing, only normal income arrives, at most about two ticks of 1.1
                // in 1.3 s.
                Assert.InRange(game.Number("UIController/moneyText") - before, 0, 2.3);
                // The text shows the reward from the next refresh (the next income tick) on.
                game.Run("wait 1.2");
                // By 2.5 s after closing, the 66 of offline income has arrived, plus up to a few
                // seconds of normal income.
                Assert.InRange(game.Number("UIController/moneyText") - before, 66, 69.4);
            });
        }

        [Fact]
        public void OfflineIncomeIsCappedAndNeedsTwoMinutes()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                ((PlayerProfile)Local.GetProfile(typeof(PlayerProfile))).gem = 10;
                // Two offline levels use all 10 gems, and the 100-second pause is too short for
                // any payout.
                game.Run("tap 10", "click InvestContoller.ShowShop ToolShop", "click InvestContoller.UpgradeShop",
                    "click InvestContoller.UpgradeOfflineShop", "click InvestContoller.UpgradeOfflineShop", "pause 100");
                Assert.DoesNotContain(PageType.InvestOffline, CanvasManager.Instance.openPopups);
                // The detail text is never filled, because the popup was never shown.
                Assert.Null(game.Text("InvestOfflineController/detailText"));

                // levelOff 2 caps the 120 minutes at 2 × 30 minutes: 1.1/s × 0.1 × 2 × 3600 s
                game.Run("pause 7200");
                Assert.Equal("You got 792.00  from your shops while offline.", game.Text("InvestOfflineController/detailText"));
            });
        }

        [Fact]
        public void MoneyShopLevelAndGemsSurviveAQuit()
        {
            // The first World.Run returns its data directory, and the second run reopens it to
            // check what Quit saved.
            string dir = World.Run(() =>
            {
                using var game = new GameRun();
                ((PlayerProfile)Local.GetProfile(typeof(PlayerProfile))).gem = 3;
                game.Run("tap 15", "click InvestContoller.ShowShop ToolShop", "click InvestContoller.UpgradeShop");
                // 15 taps minus the 10 paid for level 1 leaves 5.
                Assert.Equal("5.00 ", game.Text("UIController/moneyText"));
                game.Quit();
            });
            World.Run(() =>
            {
                using var game = new GameRun();
                // A new GameRun on the same directory must show the saved money, gems, shop level
                // and 1.10 income.
                Assert.Equal("5.00 ", game.Text("UIController/moneyText"));
                Assert.Equal("3", game.Text("UIController/rubeText"));
                Assert.Equal("1", game.Text("InvestContoller/investButton1/lvText"));
                Assert.Equal("1.10 ", game.Text("UIController/investmentText"));
            }, dir);
        }
    }
}
