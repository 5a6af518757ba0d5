using System;
using UnityEngine;

namespace Pelsara.Framework.CloudSaving
{
    /// <summary>
    /// Service wrapper that creates the cloud saving provider and stores save data through it.
    /// </summary>
    public class CloudSavingService : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; results of its calls arrive through its events.
        /// </summary>
        public ICloudSavingProvider Provider { get; private set; }

        protected virtual void Awake()
        {
            // The Google Play provider is created on every platform, as for game activities.
            Provider = new AndroidCloudSavingProvider();
        }

        /// <summary>
        /// Sends the save with its total played time; the outcome comes through
        /// Provider.OnStoreDataEvent.
        /// </summary>
        public void StoreData(string saveDataJson, TimeSpan totalPlayedTime)
        {
            Provider.StoreData(saveDataJson, totalPlayedTime);
        }
    }
}
