using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using Opencoding.CommandHandlerSystem;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// Plays typed lines to the engine stand-in, one command a line:
    ///   click LABEL      press the IMGUI button or toggle with that label (one frame)
    ///   tap NAME         tap the active object with that name (the newest if several); PARENT/NAME
    ///                    takes one under an object named PARENT (any depth; more parents may lead)
    ///   swipe DIRECTION  swipe left, right, up or down (200 pixels) on the newest drag handler
    ///   key NAME         press a key (a KeyCode name) for one frame
    ///   type TEXT        type the text into the input field that holds the focus, a character at a time
    ///   wait SECONDS     step frames until that much game time has passed, paced to real time
    ///   step [N]         step N frames (default 1) at once
    ///   pause, resume    send the application to the background and back
    ///   quit             quit the application (so does the end of the input)
    /// Any other line goes to the console's command handlers, else "unknown command" is printed.
    /// The log and the IMGUI controls are printed by the engine stand-in itself.
    /// </summary>
    public class InputLoop
    {
        private static readonly Dictionary<string, Vector2> Swipes = new Dictionary<string, Vector2>
        {
            { "left", new Vector2(-200f, 0f) }, { "right", new Vector2(200f, 0f) },
            { "up", new Vector2(0f, 200f) }, { "down", new Vector2(0f, -200f) }
        };

        public void Run(TextReader input, bool echo)
        {
            Runner.Step();
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (echo)
                {
                    Console.WriteLine("> " + line);
                }

                if (!Execute(line.Trim()))
                {
                    break;
                }
            }

            Runner.Quit();
        }

        /// <summary>
        /// Runs one line; false for quit.
        /// </summary>
        public bool Execute(string line)
        {
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
            float seconds;
            int frames = 1;

            switch (command)
            {
                case "":
                    break;
                case "click" when argument.Length > 0:
                    Runner.ClickGUI(argument);
                    break;
                case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds):
                    Wait(seconds);
                    break;
                case "step" when argument.Length == 0 || int.TryParse(argument, out frames):
                    Runner.Step(frames);
                    break;
                case "tap" when argument.Length > 0:
                    Runner.Tap(argument);
                    break;
                case "swipe" when Swipes.ContainsKey(argument):
                    Runner.Swipe(null, Swipes[argument]);
                    break;
                case "key" when Enum.TryParse(argument, true, out KeyCode key):
                    Runner.Key(key);
                    break;
                case "type" when argument.Length > 0:
                    Runner.Type(argument);
                    break;
                case "pause":
                    Runner.Pause();
                    break;
                case "resume":
                    Runner.Resume();
                    break;
                case "quit":
                    return false;
                default:
                    if (!CommandHandlers.TryRun(line))
                    {
                        Console.WriteLine("unknown command: " + line);
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// As Runner.Wait, but a frame is not stepped before its time has come, so replies that
        /// coroutines poll for (downloads, log posts) arrive as they would in a player.
        /// </summary>
        private static void Wait(float seconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            double elapsed = 0;
            double due = 0;
            while (elapsed < seconds - 1e-6)
            {
                Runner.Step();
                elapsed += Time.timeScale > 0f ? Time.deltaTime : Time.unscaledDeltaTime;
                due += Runner.FrameDeltaTime;
                int ahead = (int)((due - clock.Elapsed.TotalSeconds) * 1000);
                if (ahead > 0)
                {
                    System.Threading.Thread.Sleep(ahead);
                }
            }
        }
    }
}
