/*
 * Checks that pausing schedules reminders through Device, that they show once due, and that
 * resuming or starting the app cancels them. Background snapshots Device.Pending into static
 * fields whenever the app pauses, because the list is already cleared when the pause command
 * returns. Due times are compared against the pause moment taken from Host.Now.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using Xunit;
using Device = Assets.SimpleAndroidNotifications.NotificationManager;

namespace Tests
{
    public class NotificationTests
    {
        /// <summary>
        /// Static, so the engine-called component and the test share them; each pause overwrites
        /// them.
        /// </summary>
        static List<PendingNotification> whilePaused;
        static DateTime pausedAt;

        // What the device holds while the app is in the background.
        class Background : MonoBehaviour
        {
            void OnApplicationPause(bool paused)
            {
                // Only the pause is captured; resuming cancels what was pending.
                if (paused)
                {
                    whilePaused = Device.Pending.ToList();
                    pausedAt = Host.Now;
                }
            }
        }

        [Fact]
        public void PauseSchedulesRemindersThatShowWhenDueAndResumeCancelsThem()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                // The component must exist before the first pause so it receives the callback.
                new GameObject("Background").AddComponent<Background>();
                game.Run("pause 60");
                var reminder = Assert.Single(whilePaused);
                Assert.Equal("The elves miss you! Come back to your factory.", reminder.Message);
                Assert.Equal(TimeSpan.FromDays(2), reminder.Due - pausedAt);
                Assert.Empty(Device.Pending);
                Assert.Empty(Device.Shown);
                // 180000 seconds exceed the 172800 in two days, so the reminder falls due and is
                // shown during this pause.
                game.Run("pause 180000");
                Assert.Equal(reminder.Message, Assert.Single(Device.Shown).Message);

                PlayerInfoManager.Instance.AddRuby(10);
                game.Run("tap 10", "click InvestContoller.ShowShop ToolShop", "click InvestContoller.UpgradeShop",
                    "click InvestContoller.UpgradeOfflineShop", "click InvestContoller.UpgradeOfflineShop", "pause 3800");
                // Two upgrades of the offline shop add a second reminder, alongside the
                // rescheduled two-day one.
                Assert.Equal(2, whilePaused.Count);
                var offline = whilePaused.Single(n => n.Message == "Your shops are full of coins. Come and collect them!");
                Assert.Equal(TimeSpan.FromMinutes(30 * 2 + 2), offline.Due - pausedAt);
                // Shown accumulates: the earlier reminder, then the offline one that fell due
                // within the 3800-second pause.
                Assert.Equal(new[] { reminder.Message, offline.Message }, Device.Shown.Select(n => n.Message));
                Assert.Empty(Device.Pending);
            });
        }

        [Fact]
        public void AppStartCancelsLeftRemindersButTheDailyQuest()
        {
            World.Run(() =>
            {
                // Scheduled before GameRun starts, so only the app start can remove them.
                NotificationManager.PushNotiTwoDay();
                NotificationManager.PushNotification(NotificationManager.OFFLINEINCOME, 3720);
                NotificationManager.PushShowNextDailyQuest();
                using var game = new GameRun();
                Assert.Equal("A new daily quest is waiting for you!", Assert.Single(Device.Pending).Message);
            });
        }
    }
}
