using UnityEngine;

namespace Pelsara.Implementation
{
    /// <summary>
    /// Identifiers of this device and install.
    /// </summary>
    public static class Identifiers
    {
        /// <summary>
        /// The platform's id of this device; a new profile takes it as its user id.
        /// </summary>
        public static string DeviceUniqueIdentifier
        {
            get { return SystemInfo.deviceUniqueIdentifier; }
        }
    }
}
