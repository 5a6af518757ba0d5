/*
 * Unity component that builds one game-activities provider, either in Awake or on the first
 * Provider access, and caches it. The provider is always an AndroidGameActivitiesProvider, given
 * the serialized config whose RuntimePlatform equals Application.platform.
 */
using UnityEngine;

namespace Pelsara.Framework.GameActivities
{
    /// <summary>
    /// Service wrapper that instantiates the provider with the configuration of the current platform.
    /// </summary>
    public class GameActivitiesService : MonoBehaviour
    {
        [SerializeField]
        private GameActivitiesConfig[] configs;
        
        public IGameActivitiesProvider Provider
        {
            get
            {
                Initialize();
                return cachedProvider;
            }
        }

        private IGameActivitiesProvider cachedProvider;

        private void Initialize()
        {
            if (cachedProvider != null)
            {
                return;
            }
            
            cachedProvider = new AndroidGameActivitiesProvider(GetConfigByPlaftorm());
        }

        private GameActivitiesConfig GetConfigByPlaftorm()
        {
            for (int i = 0; i < configs.Length; i++)
            {
                GameActivitiesConfig config = configs[i];
                if (config.RuntimePlatform == Application.platform)
                {
                    return config;
                }
            }
            
            // If no platform matches, the type's default value is returned, and the provider
            // constructor receives that as its configuration.
            return default(GameActivitiesConfig);
        }

        protected virtual void Awake()
        {
            Initialize();
        }
    }
}
