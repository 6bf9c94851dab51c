// The host: starts in the Map scene, reads one command a line ("tap <object path>", "wait <seconds>")
// and prints after each what a player would see.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Each simulated frame lasts one thirtieth of a second.
        /// </summary>
        private const float FrameTime = 1f / 30f;

        public static void Main()
        {
            // Maps a scene name to Scenes.Build before the first LoadScene call.
            Engine.SceneBuilder = name => Scenes.Build(name);
            SceneManager.LoadScene("Map");
            // Lets half a second pass in frame steps, so the first printout shows the settled
            // scene.
            Engine.Run(0.5f, FrameTime);
            Show("start");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Splitting into at most two parts keeps any spaces inside the object path.
                var command = line.Trim().Split(new[] { ' ' }, 2);
                if (command[0] == "tap")
                {
                    var target = Scenes.Find(command[1]);
                    // If the target is null, Click is never called, thanks to short-circuit
                    // evaluation.
                    if (target == null || !UICamera.Click(target))
                    {
                        Console.WriteLine("nothing to tap at " + command[1]);
                    }

                    Engine.Run(0.5f, FrameTime);
                }
                else if (command[0] == "wait")
                {
                    // Invariant parsing, so "1.5" means one and a half seconds under any locale.
                    Engine.Run(float.Parse(command[1], System.Globalization.CultureInfo.InvariantCulture), FrameTime);
                }
                else if (command[0] != string.Empty)
                {
                    Console.WriteLine("unknown command: " + line);
                    // An unknown command is reported, and continue skips the printout.
                    continue;
                }
                else
                {
                    // A blank line does nothing and prints nothing.
                    continue;
                }

                Show(line.Trim());
            }
        }

        /// <summary>
        /// Prints the echoed command, the active scene's name, and then every visible window with
        /// its labels.
        /// </summary>
        private static void Show(string command)
        {
            Console.WriteLine("> " + command);
            Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
            Console.Write(Scenes.Describe());
        }
    }
}
