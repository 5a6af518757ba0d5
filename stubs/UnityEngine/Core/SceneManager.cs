// Stand-in for the Unity engine (UnityEngine.SceneManagement.SceneManager, LoadSceneMode): no scenes exist
// headless, so a load request is only recorded (Runner.SceneLoads) and printed, and is done at once.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Whether a loaded scene replaces the open ones or is added to them.
    /// </summary>
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    /// <summary>
    /// Scene loading (recorded only).
    /// </summary>
    public static class SceneManager
    {
        internal static readonly List<string> s_Loads = new List<string>();

        public static void LoadScene(int sceneBuildIndex)
        {
            Record(sceneBuildIndex.ToString(), LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Record(sceneName, mode);
            return new AsyncOperation();
        }

        private static void Record(string scene, LoadSceneMode mode)
        {
            s_Loads.Add(scene);
            System.Console.Out.WriteLine("[Scene] Load " + scene + " (" + mode + ")");
        }
    }
}
