// Stand-in for the Unity engine (UnityEngine.Screen, SystemInfo, QualitySettings): a fixed portrait phone
// screen and a headless device.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// The screen: 1080 x 1920 pixels at 400 dpi.
    /// </summary>
    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }

        public static float dpi
        {
            get { return 400f; }
        }
    }

    /// <summary>
    /// The device.
    /// </summary>
    public static class SystemInfo
    {
        /// <summary>A stable id for this machine (a hash of its name).</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                using (SHA1 sha = SHA1.Create())
                {
                    byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
                    return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
                }
            }
        }

        public static string deviceName
        {
            get { return "Headless"; }
        }

        public static string deviceModel
        {
            get { return "Headless"; }
        }
    }

    /// <summary>
    /// Rendering quality (kept only).
    /// </summary>
    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
    }
}
