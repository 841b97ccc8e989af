using System;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The start: builds the scene, then plays it with the commands typed on standard input until
    /// "quit" or the end of the input, when the app quits and its data is saved.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Scene.Load();
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Console.Write(Commands.Run(line));
            }
            Host.Quit();
        }
    }
}
