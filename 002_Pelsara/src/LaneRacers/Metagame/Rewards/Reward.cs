/*
 * Base type for a single reward: concrete subclasses give its type, display name and what Process
 * grants, while this class holds the shared data and its on-screen visual. Services are injected
 * in the constructor, so a subclass built with new() already has them when Initialize spawns a
 * visual from a prefab and RemoveVisual later destroys it.
 */
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Metagame.RewardWheel;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.UI;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Rewards
{
    public abstract class Reward
    {
        [Inject]
        protected BasePlayerDataService playerDataService;
        [Inject]
        protected PlayerLevelService playerLevelService;
        public abstract RewardTypes RewardType { get; }
        public abstract string Name { get; }
        public RewardConfig Config;
        public ICollectableConfig PreselectedItem;
        public int Value;
        public RewardVisual Instance;
        public Rarity Rarity { get; set; }

        /// <summary>
        /// Injection runs here so that playerDataService and playerLevelService are already set
        /// when any subclass initializer or Initialize override reads save data.
        /// </summary>
        protected Reward()
        {
            ServiceInjector.InjectInto(this);
        }

        public abstract void Process();
        
        public virtual void Initialize(RewardVisual prefab)
        {
            // The visual is a fresh copy of the prefab, and the copy is handed this reward so it
            // can read the fields already set on it.
            Instance = Object.Instantiate(prefab);
            Instance.Initialize(this);
        }

        public virtual void RemoveVisual()
        {
            if (Instance != null)
            {
                Object.Destroy(Instance.gameObject);
            }
        }
    }
}
