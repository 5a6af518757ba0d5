using System;
using System.IO;

namespace LaneRacers.Tests
{
    /// <summary>
    /// Points Resources.Load at a data folder for one test (LANERACERS_RESOURCES) and puts the
    /// previous setting back when disposed.
    /// </summary>
    public sealed class DataFolder : IDisposable
    {
        private const string Variable = "LANERACERS_RESOURCES";

        private readonly string previous = Environment.GetEnvironmentVariable(Variable);

        private DataFolder(string path)
        {
            Path = path;
            Environment.SetEnvironmentVariable(Variable, path);
        }

        public string Path { get; }

        /// <summary>
        /// The game's own data: 002_Pelsara/Resources of the checkout the tests were built from.
        /// With extra assets (see Temp), a copy of it that holds them too.
        /// </summary>
        public static DataFolder Game(params string[] extraPathsAndJson)
        {
            DirectoryInfo folder = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(System.IO.Path.Combine(folder.FullName, "002_Pelsara", "Resources")))
            {
                folder = folder.Parent;
            }

            string game = System.IO.Path.Combine(folder.FullName, "002_Pelsara", "Resources");
            if (extraPathsAndJson.Length == 0)
            {
                return new DataFolder(game);
            }

            string root = NewRoot();
            foreach (string file in Directory.GetFiles(game, "*.json", SearchOption.AllDirectories))
            {
                string copy = System.IO.Path.Combine(root, System.IO.Path.GetRelativePath(game, file));
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }

            return Write(root, extraPathsAndJson);
        }

        /// <summary>
        /// A fresh folder of the given assets: pairs of an asset path (as Resources.Load asks for
        /// it) and its JSON, written with ' for ".
        /// </summary>
        public static DataFolder Temp(params string[] pathsAndJson)
        {
            return Write(NewRoot(), pathsAndJson);
        }

        private static string NewRoot()
        {
            return System.IO.Path.Combine(System.IO.Path.GetTempPath(), "LaneRacers.Tests", Guid.NewGuid().ToString("N"), "Resources");
        }

        private static DataFolder Write(string root, string[] pathsAndJson)
        {
            for (int i = 0; i < pathsAndJson.Length; i += 2)
            {
                string file = System.IO.Path.Combine(root, pathsAndJson[i] + ".json");
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
                File.WriteAllText(file, pathsAndJson[i + 1].Replace('\'', '"'));
            }

            return new DataFolder(root);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(Variable, previous);
        }
    }
}
