/*
 * Checks the unit-based amounts: the money label scaling to a unit suffix, adding and reducing
 * across units with carry and borrow, and the suffix table itself.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    public class ValuesTests
    {
        [Fact]
        public void MoneyTextShowsTheUnit()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                PlayerInfoManager.Instance.money.AddValue(1499, 0);
                game.Run("tap 1", "wait 0.5");
                // 1499 plus one tap is 1500, shown as 1.50 in unit 1.
                Assert.Equal("1.50 K", game.Text("UIController/moneyText"));
                PlayerInfoManager.Instance.money.AddValue(998.5f, 1);
                game.Run("tap 1", "wait 0.5");
                // 998.5 K added to 1.5 K reaches 1000 K, which carries to 1.00 M.
                Assert.Equal("1.00 M", game.Text("UIController/moneyText"));
            });
        }

        [Fact]
        public void AddingAndReducingWorkAcrossUnits()
        {
            var money = Make(1.5f, 1);
            money.AddValue(500, 0);
            AssertAmount(2, 1, money);
            money.AddValue(998, 1);
            AssertAmount(1, 2, money);
            // 1000 K less 999.5 K leaves 0.5 K, which drops a unit to 500.
            Assert.True(money.ReduceValue(999.5f, 1));
            AssertAmount(500, 0, money);

            money.AddValue(2, 1);
            AssertAmount(2.5f, 1, money);
            // A reduction larger than the amount returns false and leaves it unchanged, in either
            // unit.
            Assert.False(money.ReduceValue(3, 1));
            Assert.False(money.ReduceValue(2501, 0));
            AssertAmount(2.5f, 1, money);
            Assert.True(money.ReduceValue(1, 1));
            AssertAmount(1.5f, 1, money);
            Assert.True(money.ReduceValue(1500, 0));
            AssertAmount(0, 0, money);

            var big = Make(12000000, 0);
            // UpdateWallet brings 12,000,000 in unit 0 down to 12 in unit 2.
            big.UpdateWallet();
            AssertAmount(12, 2, big);
        }

        [Fact]
        public void UnitSuffixes()
        {
            Assert.Equal(new[] { "", "K", "M", "B", "T", "aa", "ab", "az", "ba" },
                new[] { 0, 1, 2, 3, 4, 5, 6, 30, 31 }.Select(u => u.GetUnit()));
        }

        static Cost Make(float value, int unit)
        {
            return new Cost { value = value, unit = unit };
        }

        static void AssertAmount(float value, int unit, Values amount)
        {
            Assert.Equal(unit, amount.unit);
            // Values are compared to three decimal places, allowing for float rounding.
            Assert.Equal(value, amount.value, 3);
        }
    }
}
