// Stand-in for the Unity engine (UnityEngine.UnityException, HideFlags).
using System;

namespace UnityEngine
{
    /// <summary>
    /// An error raised by the engine.
    /// </summary>
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Editor visibility and saving of an object (kept only).
    /// </summary>
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }
}
