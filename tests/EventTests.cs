/*
 * Runs parcel, mail and timed-special scenarios through a fresh GameRun inside World.Run and
 * checks what the screen shows afterwards. Only swaps a config's reward list for a single entry,
 * so the draw can give only that reward. OpenParcel drives the parcel from its arrival to its
 * payout, and the tests then read gems, money and special panels through game.Text and
 * game.Number. The later tests start specials directly on SpecialManager and follow their timers
 * with waits.
 */
using System.Collections.Generic;
using NorriLix;
using Xunit;

namespace Tests
{
    public class EventTests
    {
        /// <summary>
        /// Builds a one-entry reward list; timeInSec defaults to 0 and is only set for rewards that
        /// last, such as the 20-second tap bonus.
        /// </summary>
        static List<Reward> Only(string kind, int luck, int amount, int time = 0)
        {
            return new List<Reward> { new Reward { reward = kind, luck = luck, amount = amount, timeInSec = time } };
        }

        static BoxConfig Boxes()
        {
            // The tests assign to fields of the returned object and rely on the game drawing from
            // that same object.
            return (BoxConfig)Local.GetConfig(typeof(BoxConfig));
        }

        /// <summary>
        /// Waits for the parcel button, opens the parcel with a swipe and waits for its reward.
        /// </summary>
        static void OpenParcel(GameRun game)
        {
            // The trigger count before the wait makes triggers[moves] the first trigger fired
            // during it, so a second parcel in the same run is checked on its own MoveIn rather
            // than the first parcel's.
            int moves = ParcelScript.Instance.animator.triggers.Count;
            game.Run("wait 40");
            Assert.Equal("MoveIn", ParcelScript.Instance.animator.triggers[moves]);
            // The popup has to be open before the swipe, and the 2-second wait gives the reward
            // time to be paid before the caller asserts.
            game.Run("click ParcelScript.OpenPopup", "swipe", "wait 2");
        }

        [Fact]
        public void ParcelOpenedBySwipePaysItsReward()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                // A single gem entry worth 2 means the assertions below expect exactly 2 gems.
                Boxes().boxs = Only("gem", 100, 2);
                OpenParcel(game);
                Assert.Equal("2", game.Text("UIController/rubeText"));
                Assert.Equal(1, FactorySystem.Instance.TotalParcelOpen);
                // After paying, the popup is moved to y = 10000, the same hidden offset the
                // loading overlay uses in the settings tests.
                Assert.Equal(10000, ParcelPopupScript.Instance.rectTransform.localPosition.y);
                game.Run("wait 30");
                // After 30 more seconds the flash text reports the 2 gems just won against the
                // daily total.
                Assert.Equal("<color=#50FF92FF>Today's Unboxed Gems: 2/25</color>", game.Text("FlashNew/flashNewText"));
            });
        }

        [Fact]
        public void GemsPastTheDailyCapGiveAnotherReward()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                ((PlayerProfile)Local.GetProfile(typeof(PlayerProfile))).maxGemBox = 0;
                // With rolls from 0 to 99 every roll reaches the gem's luck of 99 first, so the
                // money entry is only reached because maxGemBox = 0 refuses gems.
                Boxes().boxs = Only("gem", 99, 2);
                Boxes().boxs.AddRange(Only("money", 100, 60));
                OpenParcel(game);
                // The extra 2.5 seconds let the replacement reward land before money is read.
                game.Run("wait 2.5");
                Assert.Equal("0", game.Text("UIController/rubeText"));
                Assert.Equal(60, game.Number("UIController/moneyText"));
            });
        }

        [Fact]
        public void MailPaysItsRewardOnlyAfterTheVideo()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                ((MailConfig)Local.GetConfig(typeof(MailConfig))).boxs = Only("gem", 100, 5);
                game.Run("wait 120");
                // Contains rather than an index, since no trigger count was taken before the
                // 120-second wait.
                Assert.Contains("MoveIn", MailScript.Instance.animator.triggers);
                game.Run("click MailScript.OpenPopup", "wait 0.5");
                Assert.Equal("Watch a video for a bonus of 5 Gem?", game.Text("MailPopupScript/mailText"));
                game.Run("click MailPopupScript.WatchVideo");
                // The reward text reads "You get  5 Gem" once the video is watched, and the gems
                // are only shown after the popup closes.
                Assert.Equal("You get  5 Gem", game.Text("MailPopupScript/rewardText"));
                game.Run("click MailPopupScript.ClosePopup");
                Assert.Equal("5", game.Text("UIController/rubeText"));

                // The second mail is opened and closed without a video, so the gems stay at 5 but
                // TotalMailOpen still counts it, giving 2.
                game.Run("wait 120", "click MailScript.OpenPopup", "wait 0.5", "click MailPopupScript.ClosePopup");
                Assert.Equal("5", game.Text("UIController/rubeText"));
                Assert.Equal(2, FactorySystem.Instance.TotalMailOpen);
            });
        }

        [Fact]
        public void TapBonusFromAParcelMultipliesTapsUntilItEndsOrIsSkipped()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                // A click reward of 3 lasting 20 seconds: a multiplier of 3 on taps for that long.
                Boxes().boxs = Only("click", 100, 3, 20);
                var popup = SpecialManager.Instance.popupClickSp;
                OpenParcel(game);
                Assert.True(popup.anim.GetBool("Show"));
                // Skipped, so the tap pays the plain 1.
                game.Run("click popupClickSp.SkipEventTap", "tap", "wait 0.5");
                Assert.False(popup.anim.GetBool("Show"));
                Assert.Equal(1, game.Number("UIController/moneyText"));

                // Waits for a second parcel; OpenParcel's trigger count checks this new arrival.
                game.Run("wait 20");
                OpenParcel(game);
                Assert.Equal("3 X Tap", game.Text("SpecialManager/popupClickSp/toppic"));
                game.Run("click popupClickSp.StartEventTap", "tap", "wait 0.5");
                // One tap at 3 times adds 3 to the earlier 1, giving 4.
                Assert.Equal(4, game.Number("UIController/moneyText"));
                Assert.Equal("3", game.Text("SpecialManager/tapUI/amountText"));
                game.Run("wait 10");
                // About 10.5 of the 20 seconds have passed since start, so the countdown shows
                // between 9 and 10.
                Assert.InRange(game.Number("SpecialManager/tapUI/timeText"), 9, 10);
                // 0.5 + 10 + 10 seconds is past the 20-second bonus, so this tap pays 1 and the
                // total is 5.
                game.Run("wait 10", "tap", "wait 0.5");
                Assert.Null(game.Text("SpecialManager/tapUI/amountText"));
                Assert.Equal(5, game.Number("UIController/moneyText"));
            });
        }

        [Fact]
        public void IncomeBonusAndPowerCutLastTheirTime()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                // Ten taps buy the Tool Shop's first level, which gives the 1.10 income used as
                // the base below.
                game.Run("tap 10", "click InvestContoller.ShowShop ToolShop", "click InvestContoller.UpgradeShop", "wait 1");
                SpecialManager.Instance.StartTapSpecial(SpecialType.INCOME, 2, 10);
                game.Run("wait 1");
                // Income of 1.10 doubled by the amount-2 bonus shows 2.20.
                Assert.Equal("2.20 ", game.Text("UIController/investmentText"));
                Assert.Equal("2", game.Text("SpecialManager/investUpUI/amountText"));
                // One second plus ten passes the 10-second bonus, so income falls back to 1.10.
                game.Run("wait 10");
                Assert.Null(game.Text("SpecialManager/investUpUI/amountText"));
                Assert.Equal("1.10 ", game.Text("UIController/investmentText"));

                SpecialManager.Instance.StartTapSpecial(SpecialType.INCOMEDOWN, 1, 10);
                // Money is read right after the power cut starts; for 9.5 seconds it must not grow
                // while income shows 0.00.
                double money = game.Number("UIController/moneyText");
                game.Run("wait 9.5");
                Assert.Equal(money, game.Number("UIController/moneyText"));
                Assert.Equal("0.00 ", game.Text("UIController/investmentText"));
                // 11.5 seconds in total passes the 10-second cut, after which money grows again.
                game.Run("wait 2");
                Assert.Null(game.Text("SpecialManager/investDownUI/amountText"));
                Assert.True(game.Number("UIController/moneyText") > money);
            });
        }

        [Fact]
        public void IncomeBonusStartedWhileATapBonusWaitsRunsBesideItAndTheGroupReturnsAfterBoth()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                var special = SpecialManager.Instance;
                // The tap bonus only offers itself and waits for the player; the income bonus
                // started next runs at once.
                special.StartTapSpecial(SpecialType.TAP, 3, 20);
                special.StartTapSpecial(SpecialType.INCOME, 2, 10);
                game.Run("wait 1");
                Assert.Equal("2", game.Text("SpecialManager/investUpUI/amountText"));
                Assert.Null(game.Text("SpecialManager/tapUI/amountText"));
                // The tap panel appears only after StartEventTap.
                game.Run("click popupClickSp.StartEventTap", "wait 1");
                Assert.Equal("3", game.Text("SpecialManager/tapUI/amountText"));
                // By now the income bonus has run its 10 seconds and the tap bonus its 20 from the
                // start click, so both panels are gone.
                game.Run("wait 20");
                Assert.Null(game.Text("SpecialManager/investUpUI/amountText"));
                Assert.Null(game.Text("SpecialManager/tapUI/amountText"));
                // The mail's alpha is back at 1 only after both specials have ended.
                Assert.Equal(1, special.mail.alpha);
            });
        }
    }
}
