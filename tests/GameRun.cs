using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// One run of the game as the player starts it, with the saved data of the world it runs in
    /// (see World), the tutorial done unless asked otherwise.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        public GameRun(bool tutorialDone = true)
        {
            Player.Scene.Load();
            if (tutorialDone && TutorialManager.Instance.IsShowingTutorial)
                Run("click TutorialManager.Done");
        }

        /// <summary>
        /// Runs typed commands and returns what they print.
        /// </summary>
        public string Run(params string[] lines)
        {
            var output = new StringBuilder();
            foreach (var line in lines)
                output.Append(Player.Commands.Run(line));
            return output.ToString();
        }

        /// <summary>
        /// The shown text of the object at this path, or null when it is not shown.
        /// </summary>
        public string Text(string path)
        {
            return Run("show").Split('\n').Where(l => l.StartsWith(path + ": "))
                .Select(l => l.Substring(path.Length + 2)).FirstOrDefault();
        }

        /// <summary>
        /// The leading number of a shown text such as "1,234.50 K", in its own unit.
        /// </summary>
        public double Number(string path)
        {
            return double.Parse(Text(path).Split(' ')[0].Replace(",", ""), System.Globalization.CultureInfo.InvariantCulture);
        }

        public void Quit()
        {
            Host.Quit();
        }

        public void Dispose()
        {
            Assert.Empty(Host.Errors);
        }
    }
}
