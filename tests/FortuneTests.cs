/*
 * Tests the three-card fortune by forcing card1's reward kind and checking the popup, the payout
 * and the specials it starts. Pick narrows CardConfig.boxs to one kind while card1 flips, then
 * puts the full list back so the other cards draw from it. The tests then accept, double with gems
 * or watch a video, and read gems, money and special panels from the screen.
 */
using System.Linq;
using NorriLix;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FortuneTests
    {
        static CardConfig Cards()
        {
            return (CardConfig)Local.GetConfig(typeof(CardConfig));
        }

        /// <summary>
        /// Waits for the fortune and picks card1, whose reward is drawn (at mid-flip) from the
        /// config's rewards of that kind only; the other cards draw from the whole list again.
        /// Returns once the reward popup shows.
        /// </summary>
        static void Pick(GameRun game, string kind)
        {
            // Keeps the full list so it can be restored after card1 has drawn.
            var all = Cards().boxs;
            // FindAll returns a new list, so the full list held in all is left untouched.
            Cards().boxs = all.FindAll(r => r.reward == kind);
            game.Run("wait 200");
            // The fortune sits at the zero position once it is shown, so 200 seconds must be
            // enough for it to arrive.
            Assert.True(FortuneScript.Instance.rectTrf.localPosition == Vector3.zero);
            game.Run("click card1.ClickCard", "wait 2");
            // Restored only after the 2-second wait, because card1 draws at mid-flip; restoring
            // earlier would let it draw any kind.
            Cards().boxs = all;
            game.Run("wait 8");
            Assert.True(FortunePopupScript.Instance.rectTrf.localPosition == Vector3.zero);
        }

        static double Money(GameRun game)
        {
            return game.Number("UIController/moneyText");
        }

        [Fact]
        public void PickedCardShowsItsRewardAndAcceptPaysIt()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                // Every roll but two lands on the first reward, so only the redraw keeps the cards
                // apart: the others get tab and money.
                var boxs = Cards().boxs;
                // Index 0 gets luck 97, index 1 gets 98, and every later index gets 99, so a roll
                // of 98 reaches index 1, a roll of 99 reaches index 2, and later entries are never
                // reached.
                for (int i = 0; i < boxs.Count; i++)
                    boxs[i].luck = 97 + System.Math.Min(i, 2);
                Pick(game, "gem");
                Assert.Equal("You found 2 gems!", game.Text("FortunePopupScript/rewardText"));
                var fortune = FortuneScript.Instance;
                // Both sides are sorted because the test only checks which three kinds were dealt,
                // not which card got which.
                Assert.Equal(new[] { "gem", "tab", "money" }.OrderBy(r => r),
                    new[] { fortune.card1, fortune.card2, fortune.card3 }.Select(c => c.curReward.reward).OrderBy(r => r));

                game.Run("click FortunePopupScript.AcceptReward");
                Assert.Equal("2", game.Text("UIController/rubeText"));
                Assert.Equal(1, FactorySystem.Instance.TotalCardOpen);
            });
        }

        [Fact]
        public void DoublingWithGemsPaysTwiceForThatRoundOnly()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                ((PlayerProfile)Local.GetProfile(typeof(PlayerProfile))).gem = 2;
                Pick(game, "money");
                game.Run("click FortunePopupScript.UseRuby", "wait 2");
                Assert.Equal("0", game.Text("UIController/rubeText"));
                // The doubled round pays 240; the undoubled round below adds 120, taking money to
                // 360.
                Assert.Equal(240, Money(game));
                Assert.True(FortunePopupScript.Instance.popupUpgradeReward.GetComponent<Animator>().GetBool("Show"));
                Assert.Equal("A gift of 4 minutes of income!", game.Text("FortunePopupScript/popupUpgradeReward/textdetail"));

                Pick(game, "money");
                game.Run("click FortunePopupScript.AcceptReward", "wait 2");
                Assert.Equal(360, Money(game));
            });
        }

        [Fact]
        public void APenaltyCancelledByVideoTakesNothing()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                // Eight taps give 8 money, the amount the thief targets.
                game.Run("tap 8");
                Pick(game, "moneylose");
                Assert.Equal("A thief took a quarter of your money!", game.Text("FortunePopupScript/rewardText"));
                game.Run("click FortunePopupScript.WatchVideo", "wait 1");
                Assert.Equal("The thief was caught. Your money is safe!", game.Text("FortunePopupScript/popupUpgradeReward/textdetail"));
                Assert.Equal(8, Money(game));

                Pick(game, "moneylose");
                game.Run("click FortunePopupScript.AcceptReward", "wait 1");
                // Accepting loses a quarter: 8 - 8 / 4 = 6.
                Assert.Equal(6, Money(game));
            });
        }

        [Fact]
        public void AcceptedCardsStartTheirBonusOrPenalty()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                // Buys the Tool Shop's first level, giving the 1.10 income that the bonus doubles
                // to 2.20.
                game.Run("tap 10", "click InvestContoller.ShowShop ToolShop", "click InvestContoller.UpgradeShop");
                var special = SpecialManager.Instance;

                Pick(game, "tab");
                game.Run("click FortunePopupScript.AcceptReward");
                Assert.True(special.popupClickSp.anim.GetBool("Show"));
                Assert.Equal("3 X Tap", game.Text("SpecialManager/popupClickSp/toppic"));
                // Skipped so that the tap popup is closed before the next pick.
                game.Run("click popupClickSp.SkipEventTap");

                Pick(game, "income");
                game.Run("click FortunePopupScript.AcceptReward", "wait 1");
                Assert.Equal("2", game.Text("SpecialManager/investUpUI/amountText"));
                Assert.Equal("2.20 ", game.Text("UIController/investmentText"));

                Pick(game, "incomelose");
                game.Run("click FortunePopupScript.AcceptReward", "wait 0.5");
                Assert.Equal("29", game.Text("SpecialManager/investDownUI/timeText"));
                Assert.Equal("0.00 ", game.Text("UIController/investmentText"));

                // The penalty takes the Tool Shop from level 1 to 0, so income shows 0.00 even
                // after the power cut.
                Pick(game, "investlose");
                Assert.Equal("Bad luck! Tool Shop loses one level.", game.Text("FortunePopupScript/rewardText"));
                game.Run("click FortunePopupScript.AcceptReward", "wait 1");
                Assert.Equal("0", game.Text("InvestContoller/investButton1/lvText"));
                Assert.Equal("0.00 ", game.Text("UIController/investmentText"));
            });
        }
    }
}
