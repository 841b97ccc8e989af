/*
 * Tests of the cloud features: Facebook login, world and friends leaderboards, gifts between
 * players, and saving and loading the profile in the Firebase Realtime Database. LogIn switches
 * the signed-in account through the FB_ACCOUNT environment variable, and each asynchronous call is
 * given time to finish with a short game.Run("wait 0.1"). The three Answer overloads turn callback
 * results into strings in answers, so each test can check results and their order in one
 * assertion. Switches on CloudFunctions and the default database make sends, writes and calls fail
 * on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Database;
using NorriLix;
using Xunit;

namespace Tests
{
    public class CloudTests
    {
        /// <summary>
        /// Shared by all three Answer overloads; the delegate type picks the overload: (bool, int)
        /// for SendGift, (bool) for profile save, load and AcceptGift, and () for the leaderboard
        /// calls.
        /// </summary>
        static List<string> answers = new List<string>();

        static void Answer(bool ok, int left)
        {
            answers.Add(ok + " " + left);
        }

        static void Answer(bool ok)
        {
            answers.Add(ok.ToString());
        }

        static void Answer()
        {
            answers.Add("listed");
        }

        // Signs in the Facebook account of that name, as the settings' login does.
        static void LogIn(GameRun game, string account)
        {
            Environment.SetEnvironmentVariable("FB_ACCOUNT", account);
            NorriLix.Social.Login(null);
            // Cleared at once so a later login in the same test does not pick up this account by
            // accident.
            Environment.SetEnvironmentVariable("FB_ACCOUNT", null);
            // Gives the login callbacks time to finish before the next step uses the signed-in
            // user.
            game.Run("wait 0.1");
        }

        [Fact]
        public void WorldAndFriendsTopsListTheHighestScoresFirst()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                // Stays set through all the logins in the loop below and is cleared before the
                // tops are read.
                Environment.SetEnvironmentVariable("FB_FRIENDS", "ann,bob,dan,eve");
                LogIn(game, "eve");
                foreach (var (name, score) in new[] { ("ann", 50), ("bob", 120), ("cid", 7) })
                {
                    LogIn(game, name);
                    NorriLix.Social.SubmitScore(score);
                    game.Run("wait 0.1");
                }
                Environment.SetEnvironmentVariable("FB_FRIENDS", null);
                // Only two places are asked for, so cid's 7 falls off the world top: Bob 120, Ann
                // 50.
                NorriLix.Social.GetTopWorld(2, Answer);
                NorriLix.Social.GetTopFriends(10, Answer);
                game.Run("wait 0.1");
                Assert.Equal(new[] { "Bob 120", "Ann 50" }, NorriLix.Social.Info.topWorlds.Select(u => u.firstName + " " + u.score));
                // cid has a score but is not in the friends list, and dan and eve submitted none,
                // so the friends top holds only Bob and Ann, even with ten places.
                Assert.Equal(new[] { "Bob 120", "Ann 50" }, NorriLix.Social.Info.topFriends.Select(u => u.firstName + " " + u.score));
            });
        }

        [Fact]
        public void GiftsWaitOutTheDelayAndLeaveTheListOnceAccepted()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                LogIn(game, "bob");
                string bob = NorriLix.Social.Info.userId;
                LogIn(game, "ann");
                CloudFunctions.Unreachable = true;
                NorriLix.Social.SendGift(bob, "gem 4", Answer);
                game.Run("wait 0.1");
                CloudFunctions.Unreachable = false;
                FirebaseDatabase.DefaultInstance.WritesDenied = true;
                NorriLix.Social.SendGift(bob, "gem 4", Answer);
                game.Run("wait 0.1");
                FirebaseDatabase.DefaultInstance.WritesDenied = false;
                NorriLix.Social.SendGift("dan", "gem 4", Answer);
                game.Run("wait 0.1");
                // Each of the three failed sends answers "False 0": cloud function unreachable,
                // database writes denied, and an unknown recipient.
                Assert.Equal(new[] { "False 0", "False 0", "False 0" }, answers);
                answers.Clear();
                // From here on, gem 5 is accepted; gem 6 ten seconds later is refused with about
                // 3600 - 10 = 3590 seconds still to wait; after the one-hour pause, gem 7 is
                // accepted.
                NorriLix.Social.SendGift(bob, "gem 5", Answer);
                game.Run("wait 10");
                NorriLix.Social.SendGift(bob, "gem 6", Answer);
                // A null callback must be accepted and adds nothing to answers, so answers[2]
                // belongs to gem 7.
                NorriLix.Social.SendGift(bob, "gem 6", null);
                game.Run("pause 3600");
                NorriLix.Social.SendGift(bob, "gem 7", Answer);
                game.Run("wait 0.1");
                Assert.Equal("True 0", answers[0]);
                Assert.StartsWith("False ", answers[1]);
                Assert.InRange(int.Parse(answers[1].Split(' ')[1]), 3589, 3590);
                Assert.Equal("True 0", answers[2]);

                LogIn(game, "bob");
                NorriLix.Social.GetGift(null);
                game.Run("wait 0.1");
                var gifts = NorriLix.Social.Info.gifts;
                // The refused gem 6 never reaches bob, and each gift carries the sender's first
                // name with its payload.
                Assert.Equal(new[] { "Ann gem 5", "Ann gem 7" }, gifts.Select(g => g.firstName + " " + g.payload));
                FirebaseDatabase.DefaultInstance.WritesDenied = true;
                // With writes denied, accepting must answer False, and the gift stays in the list.
                NorriLix.Social.AcceptGift(gifts[0].requestId, Answer);
                game.Run("wait 0.1");
                FirebaseDatabase.DefaultInstance.WritesDenied = false;
                Assert.Equal("False", answers[3]);
                NorriLix.Social.AcceptGift(gifts[0].requestId, null);
                game.Run("wait 0.1");
                NorriLix.Social.GetGift(null);
                game.Run("wait 0.1");
                // gifts was captured before this refresh, so the assertion relies on GetGift
                // refilling the same list object; the accepted gem 5 must be gone.
                Assert.Equal("gem 7", Assert.Single(gifts).payload);
            });
        }

        [Fact]
        public void LoadProfileBringsBackTheSavedProfiles()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                LogIn(game, "ann");
                PlayerInfoManager.Instance.AddRuby(7);
                Cloud.SaveProfile(Answer);
                game.Run("wait 0.1");
                var save = FirebaseDatabase.DefaultInstance.RootReference.Child("Save");
                // The save node holds one key per user, and only ann has saved, so Single finds
                // her id.
                string uid = ((Dictionary<string, object>)save.GetValueAsync().Result.Value).Keys.Single();
                // Removing TaskProfile shows that a profile missing that part still loads with
                // True.
                save.Child(uid).UpdateChildrenAsync(new Dictionary<string, object> { { "TaskProfile", null } });
                PlayerInfoManager.Instance.AddRuby(5);
                Cloud.LoadProfile(Answer);
                game.Run("wait 0.1");
                Assert.Equal(new[] { "True", "True" }, answers);
                // The 5 rubies added after saving are dropped, because loading restores the saved
                // 7.
                Assert.Equal(7, PlayerInfoManager.Instance.ruby);
            });
        }

        [Fact]
        public void NothingHappensWhenNotLoggedIn()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                Cloud.SaveProfile(Answer);
                Cloud.LoadProfile(Answer);
                NorriLix.Social.SubmitScore(5);
                NorriLix.Social.GetTopWorld(10, Answer);
                game.Run("wait 1");
                Assert.Empty(answers);
                Assert.Null(FirebaseDatabase.DefaultInstance.RootReference.GetValueAsync().Result.Value);
            });
        }
    }
}
