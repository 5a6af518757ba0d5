using System;
using System.IO;
using Xunit;

// The engine stand-in is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LaneRacers.Tests
{
    /// <summary>
    /// Gives each test a clean engine, with PlayerPrefs and saved files in a fresh folder of its own.
    /// </summary>
    public static class Engine
    {
        public static string Reset()
        {
            string folder = Path.Combine(Path.GetTempPath(), "LaneRacers.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("LANERACERS_DATA", folder);
            UnityEngine.Runner.Reset();
            return folder;
        }
    }
}
