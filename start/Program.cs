using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
    /// <summary>
    /// Plays the engine's part: builds the splash scene, runs its first frame, then reads typed
    /// commands, one a line, until quit or the end of input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Scenes.Register();
            SceneManager.LoadNow("splash");
            Engine.Frame();
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!Commands.Run(line, Console.Out)) return;
            Engine.Quit();
        }
    }
}
