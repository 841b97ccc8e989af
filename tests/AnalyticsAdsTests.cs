/*
 * Tests that game analytics calls reach both Facebook app events and Firebase Analytics, and that
 * the rewarded video ad reports whether it was watched and then loads the next one. Each test runs
 * inside World.Run with a GameRun held in a using block. The Answer callback records each result
 * of Ad.Show in the shared answers list, which the assertions compare in call order.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Firebase.Analytics;
using GoogleMobileAds.Api;
using NorriLix;
using Xunit;

namespace Tests
{
    public class AnalyticsAdsTests
    {
        /// <summary>
        /// Gathers every flag passed to the Ad.Show callback, in call order, so a test can assert
        /// the whole sequence at once.
        /// </summary>
        static List<bool> answers = new List<bool>();

        static void Answer(bool shown)
        {
            answers.Add(shown);
        }

        [Fact]
        public void EventsReachFacebookAndFirebase()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                Analytic.LogEvent("renovate", new Dictionary<string, string> { { "count", "2" }, { "shop", "tool" } });
                Analytic.LogEvent("start");
                // A Facebook event is printed as name, ValueToSum and its parameters, so "start"
                // (logged without a dictionary) must arrive with ValueToSum 0 and no parameters,
                // giving the trailing space in "start 0 ".
                Assert.Equal(new[] { "renovate 0 count=2,shop=tool", "start 0 " },
                    FB.AppEvents.Select(e => e.Name + " " + e.ValueToSum + " " + (e.Parameters == null ? "" : string.Join(",", e.Parameters.Select(p => p.Key + "=" + p.Value)))));
                // Firebase events are joined without a null check, so "start" must reach Firebase
                // with an empty, non-null parameter list.
                Assert.Equal(new[] { "renovate count=2,shop=tool", "start " },
                    FirebaseAnalytics.Events.Select(e => e.Name + " " + string.Join(",", e.Parameters.Select(p => p.Name + "=" + p.Value))));
            });
        }

        [Fact]
        public void AShownAdRewardsAndTheNextIsLoaded()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                Assert.True(Ad.Ready());
                Ad.Show(Answer);
                Assert.Equal(new[] { true }, answers);
                Assert.True(Ad.Ready());
            });
        }

        [Fact]
        public void AFailedLoadIsTriedAgainAndAVideoClosedEarlyAnswersFalse()
        {
            World.Run(() =>
            {
                // Set before GameRun is created, so the very first ad load at startup finds no
                // fill and Ready stays false.
                RewardBasedVideoAd.NoFill = true;
                using var game = new GameRun();
                Assert.False(Ad.Ready());
                RewardBasedVideoAd.NoFill = false;
                // The failed load must be retried within these 31 seconds for Ready to turn true
                // afterwards.
                game.Run("wait 31");
                Assert.True(Ad.Ready());
                RewardBasedVideoAd.ClosedEarly = true;
                Ad.Show(Answer);
                Assert.Equal(new[] { false }, answers);
                Assert.True(Ad.Ready());
            });
        }

        [Fact]
        public void WithNoAdLoadedShowAnswersFalse()
        {
            World.Run(() =>
            {
                (Local.GetConfig(typeof(AdConfig)) as AdConfig).Android.AdMob.AdUnit = null;
                // With the AdMob ad unit cleared in the config before start, no ad can load, and
                // Show must still call back with false rather than stay silent.
                using var game = new GameRun();
                Assert.False(Ad.Ready());
                Ad.Show(Answer);
                Assert.Equal(new[] { false }, answers);
            });
        }
    }
}
