/*
 * Tests the task panel: when the first task appears, completing and claiming it, paid skips, how
 * targets are set and how the next task is drawn. Narrow replaces the task list and makes the
 * reward a certain 2 gems, and tests swap Tasks().tasks again just before a draw to choose the
 * next task. The panel's quest, reward and left texts are read through game.Text.
 */
using System.Collections.Generic;
using NorriLix;
using Xunit;

namespace Tests
{
    public class TaskTests
    {
        const string Panel = "TaskContoller/taskPanel/";

        static TaskConfig Tasks()
        {
            return (TaskConfig)Local.GetConfig(typeof(TaskConfig));
        }

        static TaskData Task(string id, string condition, int amount)
        {
            // Difficulty is fixed at 1 so that tasks differ only by id, condition and amount.
            return new TaskData { id = id, condition = condition, difficulty = 1, amount = amount };
        }

        static void Narrow(params TaskData[] tasks)
        {
            // Replaces the list, so draws use only these tasks.
            Tasks().tasks = new List<TaskData>(tasks);
            ((TaskRewardConfig)Local.GetConfig(typeof(TaskRewardConfig))).reward =
                new List<Reward> { new Reward { reward = "gem", luck = 99, amount = 2 } };
        }

        /// <summary>
        /// Same profile whose gem field the skip tests set directly.
        /// </summary>
        static PlayerProfile Player()
        {
            return (PlayerProfile)Local.GetProfile(typeof(PlayerProfile));
        }

        [Fact]
        public void TaskDrawnTwoSecondsInIsCompletedAndClaimed()
        {
            string dir = World.Run(() =>
            {
                // The first run only finishes the tutorial; the second starts from that save with
                // no tutorial.
                using var game = new GameRun(tutorialDone: false);
                TutorialManager.Instance.Done();
            });
            World.Run(() =>
            {
                using var game = new GameRun();
                Narrow(Task("tab", "count", 3));
                // The quest is still missing at 1.9 seconds and shown at 2.1, so the draw happens
                // at 2 seconds.
                game.Run("wait 1.9");
                Assert.Null(game.Text(Panel + "lbQuest"));
                game.Run("wait 0.2");
                Assert.Equal("Tap 3 times", game.Text(Panel + "lbQuest"));
                Assert.Equal("Gain 2 gems instantly!", game.Text(Panel + "lbReward"));

                // Added before completion, so the next draw has a task other than the finished one
                // to pick.
                Tasks().tasks.Add(Task("openCard", null, 2));
                // Claiming after 2 of 3 taps pays nothing and leaves 1.
                game.Run("tap 2", "click TaskContoller.ClaimReward");
                Assert.Equal("Left: 1", game.Text(Panel + "left"));
                Assert.Equal("0", game.Text("UIController/rubeText"));
                game.Run("tap 1");
                Assert.Equal("<color=#22A500FF>Complete</color>", game.Text(Panel + "left"));
                game.Run("click TaskContoller.ClaimReward");
                Assert.Equal("2", game.Text("UIController/rubeText"));
                // The draw skips the finished tab task, so openCard is taken.
                Assert.Equal("Open 2 cards!", game.Text(Panel + "lbQuest"));
                Assert.Equal("Left: 2", game.Text(Panel + "left"));
            }, dir);
        }

        [Fact]
        public void SkipCostsAGemAndIsRefusedWithoutOne()
        {
            World.Run(() =>
            {
                using var game = new GameRun(tutorialDone: false);
                // Two tasks, so a skip always has a different one to move to.
                Narrow(Task("openBox", null, 3), Task("openCard", null, 2));
                game.Run("click TutorialManager.Done");
                string quest = game.Text(Panel + "lbQuest");
                game.Run("click TaskContoller.SkipTask");
                // With no gems, the skip opens the no-money panel and the quest stays.
                Assert.True(NoMoneyPanel.Instance.anim.GetBool("Open"));
                Assert.Equal(quest, game.Text(Panel + "lbQuest"));

                // One gem is exactly the skip price, leaving 0.
                Player().gem = 1;
                game.Run("click TaskContoller.SkipTask");
                Assert.Equal("0", game.Text("UIController/rubeText"));
                Assert.NotEqual(quest, game.Text(Panel + "lbQuest"));
            });
        }

        [Fact]
        public void TargetsAreTheCurrentTotalsPlusTheAmount()
        {
            World.Run(() =>
            {
                using var game = new GameRun(tutorialDone: false);
                Narrow(Task("openBox", null, 3));
                // Totals of 4 are set before the tutorial ends, so the first openBox task targets
                // 4 + 3 = 7 and shows Left: 3.
                FactorySystem.Instance.profile.totalParcelOpen = 4;
                FactorySystem.Instance.profile.totalCardOpen = 4;
                // Nine gems cover the five paid skips below.
                Player().gem = 9;
                game.Run("click TutorialManager.Done", "tap 10", "click InvestContoller.ShowShop ToolShop",
                    "click InvestContoller.UpgradeShop");
                Assert.Equal("Left: 3", game.Text(Panel + "left"));

                // Each draw differs in id from the one before, so none is skipped as just finished.
                var draws = new (TaskData, string)[]
                {
                    (Task("upgrade", "firmware", 5), "Left: 5"),
                    (Task("openCard", null, 2), "Left: 2"),
                    (Task("tab", "count", 100), "Left: 100"),
                    (Task("upgrade", "newestInvest", 10), "Left: 10"),
                    (Task("tab", "incomeClick", 200), "Left: 200.00 "),
                };
                foreach (var (task, left) in draws)
                {
                    // A single-task list decides what the skip draws; Left equals the amount
                    // because the target is the current total plus it.
                    Tasks().tasks = new List<TaskData> { task };
                    game.Run("click TaskContoller.SkipTask");
                    Assert.Equal(left, game.Text(Panel + "left"));
                }
                // An incomeClick task shows its amount in money format.
                Assert.Equal("Tap 200.00 ", game.Text(Panel + "lbQuest"));
            });
        }

        [Fact]
        public void DrawsSkipTheFinishedTaskAndTakeTheFirstLuckAtOrAboveTheRoll()
        {
            World.Run(() =>
            {
                using var game = new GameRun(tutorialDone: false);
                Narrow(Task("openBox", null, 3), Task("openCard", null, 2));
                ((TaskRewardConfig)Local.GetConfig(typeof(TaskRewardConfig))).reward = new List<Reward>
                {
                    new Reward { reward = "gem", luck = 0, amount = 2 },
                    new Reward { reward = "money", luck = 99, amount = 60 },
                };
                game.Run("click TutorialManager.Done");
                BrowserController.Instance.isBuyUnlimited = true;
                var profile = TaskContoller.Instance.taskProfile;
                int gems = 0;
                // A thousand skips test that no draw repeats the task it replaces.
                for (int i = 0; i < 1000; i++)
                {
                    string last = profile.task.id;
                    TaskContoller.Instance.SkipTask();
                    Assert.NotEqual(last, profile.task.id);
                    if (profile.reward.reward == "gem")
                        gems++;
                }
                // Only a roll of 0 reaches the gem's luck of 0.
                Assert.InRange(gems, 1, 50);
            });
        }
    }
}
