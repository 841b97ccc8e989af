/*
 * Runs the framework's social, cloud and analytics calls against the scene built by Player.Scene,
 * with one Facebook account per NAME:SCORE argument. Each account logs in, with the other names as
 * its friends, records its user id and submits its score. The last account then reads the world
 * and friend leaderboards and sends the first account a gift twice. The first account logs back in
 * to list and accept gifts. After that the profile is saved, changed and loaded, and the analytics
 * events kept by both SDKs are printed. Host.Run(0.1f) follows each request before its results are
 * read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using Firebase.Analytics;
using NorriLix;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The framework's social, cloud and analytics calls, on the game's own scene and adapters:
    /// dotnet run --project example -- NAME:SCORE NAME:SCORE ...
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Each run gets a new temporary GAME_DATA_DIR before the scene loads.
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("example").FullName);
            Player.Scene.Load();
            // The names in argument order. They give the friend lists and the first and last
            // accounts.
            var names = args.Select(a => a.Split(':')[0]).ToList();
            var ids = new Dictionary<string, string>();
            foreach (var arg in args)
            {
                string name = arg.Split(':')[0];
                LogIn(name, names);
                // A repeated name overwrites the id stored for its earlier argument.
                ids[name] = NorriLix.Social.Info.userId;
                // The score is the text after the first colon, so "Ann:120" submits 120. An
                // argument without a colon makes the indexing throw.
                NorriLix.Social.SubmitScore(int.Parse(arg.Split(':')[1]));
                Host.Run(0.1f);
            }

            // With no arguments, Last throws InvalidOperationException. The last name is the
            // account still signed in, so the queries and gifts go out as it.
            string last = names.Last(), first = names.First();
            NorriLix.Social.GetTopWorld(10);
            NorriLix.Social.GetTopFriends(10);
            Host.Run(0.1f);
            Console.WriteLine("world top: " + string.Join(", ", NorriLix.Social.Info.topWorlds.Select(Score)));
            Console.WriteLine(last + "'s top friends: " + string.Join(", ", NorriLix.Social.Info.topFriends.Select(Score)));

            // Both sends print whatever the callback reports: sent, or refused with the seconds it
            // gives as left.
            for (int i = 0; i < 2; i++)
            {
                NorriLix.Social.SendGift(ids[first], "gem 5", (sent, left) =>
                    Console.WriteLine(last + " sends " + first + " a gift: " + (sent ? "sent" : "refused, " + left + " s left")));
                Host.Run(0.1f);
            }

            // Logging back in as the first account makes GetGift read that account's gifts.
            LogIn(first, names);
            ShowGifts(first);
            // Indexing gifts[0] throws if the first account has no gifts.
            NorriLix.Social.AcceptGift(NorriLix.Social.Info.gifts[0].requestId, null);
            Host.Run(0.1f);
            ShowGifts(first + ", after accepting one");

            Cloud.SaveProfile(null);
            Host.Run(0.1f);
            Console.WriteLine("gems saved to the cloud: " + PlayerInfoManager.Instance.ruby);
            // This raises the local gem count after the save, so the load that follows shows
            // whether the saved value comes back.
            PlayerInfoManager.Instance.AddRuby(5);
            Console.WriteLine("gems after adding 5: " + PlayerInfoManager.Instance.ruby);
            Cloud.LoadProfile(null);
            Host.Run(0.1f);
            Console.WriteLine("gems loaded from the cloud: " + PlayerInfoManager.Instance.ruby);

            Analytic.LogEvent("gift_sent", new Dictionary<string, string> { { "payload", "gem 5" } });
            foreach (var e in FB.AppEvents)
                Console.WriteLine("Facebook analytics kept: " + e.Name + " " + string.Join(", ", e.Parameters.Select(p => p.Key + "=" + p.Value)));
            foreach (var e in FirebaseAnalytics.Events)
                Console.WriteLine("Firebase analytics kept: " + e.Name + " " + string.Join(", ", e.Parameters.Select(p => p.Name + "=" + p.Value)));
        }

        // Signs in that Facebook account, with the other accounts as its friends.
        static void LogIn(string name, List<string> names)
        {
            Environment.SetEnvironmentVariable("FB_ACCOUNT", name);
            // All names except this one, so with A, B and C, logging in as B gives friends "A,C".
            // A duplicate of this name is dropped too.
            Environment.SetEnvironmentVariable("FB_FRIENDS", string.Join(",", names.Where(n => n != name)));
            NorriLix.Social.Login(null);
            Host.Run(0.1f);
        }

        static string Score(UserInfo user)
        {
            // Trim drops the space when a name part is empty: "Ann" with last name "" and score
            // 120 gives "Ann 120".
            return (user.firstName + " " + user.lastName).Trim() + " " + user.score;
        }

        static void ShowGifts(string owner)
        {
            // This refreshes Info.gifts before printing it.
            NorriLix.Social.GetGift(null);
            Host.Run(0.1f);
            Console.WriteLine("gifts of " + owner + ": " + string.Join(", ", NorriLix.Social.Info.gifts.Select(g => "from " + g.firstName + " " + g.payload)));
        }
    }
}
