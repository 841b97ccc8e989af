using Xunit;

namespace Tests
{
    public class TapTests
    {
        [Fact]
        public void TapsRaiseTheMoneyShown()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                Assert.Equal("0.00 ", game.Text("UIController/moneyText"));
                game.Run("tap 5", "wait 0.5");
                Assert.Equal(5, game.Number("UIController/moneyText"));
            });
        }

        [Fact]
        public void SecondRunStartsFresh()
        {
            string dir = World.Run(() =>
            {
                using var game = new GameRun();
                game.Run("tap 3", "wait 0.5");
                Assert.Equal(3, game.Number("UIController/moneyText"));
                game.Quit();
            });
            World.Run(() =>
            {
                using var game = new GameRun();
                Assert.Equal(3, game.Number("UIController/moneyText"));
            }, dir);
        }
    }
}
