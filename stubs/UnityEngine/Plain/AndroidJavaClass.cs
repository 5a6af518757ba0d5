// Stand-in for the Unity engine (UnityEngine.AndroidJavaClass): a handle on a Java class. The headless host has no
// Java VM, so static fields read as their type's default value.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A Java class by name. No Java VM runs headless: GetStatic gives default(T).
    /// </summary>
    public class AndroidJavaClass : IDisposable
    {
        public AndroidJavaClass(string className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return default(T);
        }

        public void Dispose()
        {
        }
    }
}
