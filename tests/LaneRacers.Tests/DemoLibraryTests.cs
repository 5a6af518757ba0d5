/*
 * Each test runs the demo library's screens and EventLogger against an in-process LocalServer.
 * Engine.Reset supplies a fresh folder, and console output is captured so the last IMGUI label can
 * be read back. The server's base URL is exported through WebClient.SERVER_VARIABLE, and Dispose
 * restores that variable and the console and then stops the server. The screen tests click buttons
 * and step frames, and StepUntil polls because replies arrive on other threads. The logger tests
 * use a logger of their own and call Send directly, while the server's failStatus and retryAfter
 * pick its reply.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Seltalio.Common.Backend;
using Seltalio.Common.HTTP;
using Servers;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// The demo library's screens and EventLogger against the local server stand-in, run in-process
    /// and named by SELTALIO_SERVER for the test.
    /// </summary>
    public class DemoLibraryTests : IDisposable
    {
        private readonly LocalServer server = new LocalServer();
        /// <summary>
        /// Read at field initialisation, before the constructor overwrites it, so Dispose can put
        /// it back. A null here makes Dispose remove the variable again.
        /// </summary>
        private readonly string previousServer = Environment.GetEnvironmentVariable(WebClient.SERVER_VARIABLE);
        private readonly TextWriter previousOutput = Console.Out;
        private readonly StringWriter output = new StringWriter();
        private readonly string folder;

        public DemoLibraryTests()
        {
            folder = Engine.Reset();
            // Synchronized because replies handled on other threads may write to the console while
            // the test thread reads it.
            Console.SetOut(TextWriter.Synchronized(output));
            server.Start(0);
            // Set after Start, so any client the demo creates later finds this test's server.
            Environment.SetEnvironmentVariable(WebClient.SERVER_VARIABLE, server.baseUrl);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(WebClient.SERVER_VARIABLE, previousServer);
            Console.SetOut(previousOutput);
            server.Stop();
        }

        [Fact]
        public void OnlineSettingsScreenShowsTheDownloadedValues()
        {
            // Set before the demo is created, so its download gets this file rather than nothing.
            server.settingsFile = Path.Combine(folder, "settings.json");
            File.WriteAllText(server.settingsFile, "{ \"exampleString\": \"FromServer\", \"ugly_ass_property_name\": \"Pretty\" }");
            Start.Program.CreateDemo("OnlineSettingsTest");
            Runner.Step();
            // Before any download, the screen shows the setting's default.
            Assert.Contains("Value of exampleString: DefaultValue", ShownLabel());

            Runner.ClickGUI("Download");
            // The download completes on another thread, so frames are stepped until the screen
            // reports it.
            StepUntil(() => ShownLabel().StartsWith("Downloaded OnlineSettings"));

            Assert.Contains("Value of exampleString: FromServer", ShownLabel());
            // The server's ugly_ass_property_name value shows up as prettyName.
            Assert.Contains("Value of prettyName: Pretty", ShownLabel());
        }

        [Fact]
        public void LoggingScreenSendsTheSessionsEventsToTheServer()
        {
            Start.Program.CreateDemo("LoggingTest");
            Runner.Step();

            Runner.ClickGUI("Start Session");
            Runner.ClickGUI("Do Stuff");
            Runner.ClickGUI("Send");
            // Each wait needs its own post to arrive, and SessionStarted went with the first one.
            StepUntil(() => Received().Contains("Stuff Done"));
            Runner.ClickGUI("Stop Session");
            StepUntil(() => Received().Contains("SessionStopped"));

            Assert.Contains("SessionStarted", Received());
        }

        [Fact]
        public void AcceptedPostDeletesTheFileAndRetryAfterKeepsItForLater()
        {
            EventLogger logger = NewLogger();
            // A 413 with a Retry-After keeps the log file for a later try and leaves sending
            // enabled.
            server.failStatus = 413;
            server.retryAfter = "10";
            logger.Send(0, 0);
            Assert.Single(LogFiles());
            Assert.False(logger.sendDisabled);

            // A failStatus of 0 lets the post through. The kept file is then sent and deleted, and
            // it is the only post the server records.
            server.failStatus = 0;
            logger.Send(0, 0);
            Assert.Empty(LogFiles());
            Assert.Contains("SessionStarted", Assert.Single(server.received));
        }

        [Fact]
        public void ClientErrorWithoutRetryAfterDropsTheFileAndStopsSending()
        {
            EventLogger logger = NewLogger();
            // A 400 with no Retry-After deletes the file. The later event and Send post nothing,
            // so sending stays off.
            server.failStatus = 400;
            logger.Send(0, 0);
            Assert.Empty(LogFiles());

            server.failStatus = 0;
            logger.LogEvent("Later", null, false);
            logger.Send(0, 0);
            Assert.Empty(server.received);
        }

        /// <summary>
        /// A logger of its own (EventLogger.instance takes only its first Init), with a started
        /// session; no frame is stepped, so only the test's own Send calls post.
        /// </summary>
        private EventLogger NewLogger()
        {
            EventLogger logger = new EventLogger();
            logger.Init(new Uri("http://logger-test.example/"), Path.Combine(folder, "eventlog"), "device");
            logger.StartOrResumeSession();
            return logger;
        }

        private string[] LogFiles()
        {
            // Only the log files in the folder this logger was given by Init.
            return Directory.GetFiles(Path.Combine(folder, "eventlog"), "log*");
        }

        private string Received()
        {
            // Joined, so Contains matches an event in any post.
            return string.Join("\n", server.received);
        }

        /// <summary>
        /// The text of the last IMGUI label printed.
        /// </summary>
        private string ShownLabel()
        {
            const string prefix = "[GUI] Label: ";
            // Takes the last matching line, so a label drawn in a later frame replaces earlier
            // ones.
            string line = output.ToString().Split('\n').LastOrDefault(l => l.StartsWith(prefix));
            // Gives an empty string when no label has been printed yet.
            return line == null ? "" : line.Substring(prefix.Length);
        }

        /// <summary>
        /// Steps frames until the condition holds; replies arrive on other threads, so real time passes too.
        /// </summary>
        private static void StepUntil(Func<bool> condition)
        {
            Stopwatch clock = Stopwatch.StartNew();
            // Checked before the first step, so a condition that already holds steps nothing. The
            // 5-second limit fails the test with "timed out", and the 5 ms sleep gives other
            // threads time to deliver replies.
            while (!condition())
            {
                Assert.True(clock.Elapsed.TotalSeconds < 5, "timed out");
                Runner.Step();
                Thread.Sleep(5);
            }
        }
    }
}
