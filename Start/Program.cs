// The host's part: plays the Unity player's role for LaneRacers, headless.
//   dotnet run --project Start                          the "Game" scene
//   dotnet run --project Start -- OnlineSettingsTest    a demo screen of 001_Examples (or LoggingTest)
// Typed lines on standard input drive it (see InputLoop). Without SELTALIO_SERVER, the game or a demo screen
// talks to the local server stand-in started here, so no request leaves the machine.
using System;
using System.IO;
using Examples.Logging;
using Seltalio.Common.HTTP;
using Servers;
using UnityEngine;

namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            LocalServer server = null;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(WebClient.SERVER_VARIABLE)))
            {
                server = new LocalServer { settingsFile = Path.Combine(AppContext.BaseDirectory, "settings.json") };
                server.Start(0);
                Environment.SetEnvironmentVariable(WebClient.SERVER_VARIABLE, server.baseUrl);
                Console.WriteLine("[Start] local server on " + server.baseUrl);
            }

            if (args.Length == 0)
            {
                GameScene.Load();
            }
            else if (CreateDemo(args[0]) == null)
            {
                Console.WriteLine("Unknown demo screen " + args[0] + ". Demo screens: OnlineSettingsTest, LoggingTest.");
                return 2;
            }

            new InputLoop().Run(Console.In, Console.IsInputRedirected);
            if (server != null)
            {
                server.Stop();
            }
            return 0;
        }

        /// <summary>
        /// The demo screen's object, as its scene holds it; null for an unknown name.
        /// </summary>
        public static MonoBehaviour CreateDemo(string name)
        {
            switch (name)
            {
                case "OnlineSettingsTest": return new GameObject(name).AddComponent<OnlineSettingsTest>();
                case "LoggingTest": return new GameObject(name).AddComponent<LoggingTest>();
                default: return null;
            }
        }
    }
}
