/*
 * Base for cup challenges that track progress across races and report completion. A config record
 * built each challenge; it supplies the flag count needed to unlock it and the reward id, and the
 * reward service resolves that id into rewards or a chest. Subclasses keep their own counters and
 * answer the race start, end and quit hooks. They call DispatchIfChallengeCompleted to send a
 * ChallengeCompletedEvent through the global dispatcher. The services are reached through
 * ServiceReference fields, which are not serialized, so only the claimed flag, the index and the
 * subclass counters are stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.PlayerSaveData;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    [Serializable]
    public abstract class Challenge
    {
        /// <summary>
        /// Stored with the challenge so a claimed reward stays claimed across sessions.
        /// </summary>
        [SerializeField] private bool rewardsClaimed;
        [SerializeField] private int globalIndex;

        private ServiceReference<RewardService> rewardService = new ServiceReference<RewardService>();
        private ServiceReference<BasePlayerDataService> playerDataService = new ServiceReference<BasePlayerDataService>();
        private ServiceReference<EventTracking.IEventTracker> globalDispatcher = new ServiceReference<EventTracking.IEventTracker>();
        private ServiceReference<RaceController> raceControllerReference = new ServiceReference<RaceController>();

        public ICupChallengeConfigRecord Config;

        protected Challenge(ICupChallengeConfigRecord config)
        {
            Config = config;
        }

        public abstract string GetLocalizedDescription();

        public abstract void OnRaceStart();
        public abstract void OnRaceEnd();
        public abstract void OnRaceQuit();

        /// <summary>
        /// Only valid while a race exists, because PlayerVehicle reads from the RaceController.
        /// </summary>
        protected RaceController RaceController
        {
            get
            {
                return raceControllerReference.Reference;
            }
        }

        protected Vehicle PlayerVehicle
        {
            get
            {
                return RaceController.PlayerVehicle;
            }
        }

        public bool RewardsClaimed
        {
            get
            {
                return rewardsClaimed;
            }

            set
            {
                rewardsClaimed = value;
            }
        }

        public int GlobalIndex
        {
            get
            {
                return globalIndex;
            }

            set
            {
                globalIndex = value;
            }
        }

        protected BasePlayerDataService PlayerDataService
        {
            get
            {
                return playerDataService.Reference;
            }
        }

        public abstract int ProgressCurrent { get; }
        public abstract int ProgressMax { get; }

        public virtual void OnChallengeActivated()
        {
        }

        /// <summary>
        /// Example: 2 of 3 is not done and 3 of 3 is. A ProgressMax of 0 counts as done from the
        /// start.
        /// </summary>
        public virtual bool IsDone()
        {
            return ProgressCurrent >= this.ProgressMax;
        }

        public virtual bool IsUnlocked()
        {
            // Unlocks once the player's collected flag total reaches the config's flag count.
            // Example: 12 flags against a requirement of 10 gives true.
            return PlayerDataService.PlayerData.CupData.FlagsCollected.Amount >= Config.Flags;
        }

        public int FlagsToUnlock
        {
            get
            {
                return Config.Flags;
            }
        }

        /// <summary>
        /// Dispatches on every call made while IsDone holds, not only the first time the target is
        /// reached.
        /// </summary>
        protected void DispatchIfChallengeCompleted()
        {
            if (IsDone())
            {
                DispatchChallengeCompleted();
            }
        }

        protected void DispatchChallengeCompleted()
        {
            globalDispatcher.Reference.Dispatch<ChallengeCompletedEvent>(this, new ChallengeCompletedEvent(this));
        }

        public bool IsChest()
        {
            return rewardService.Reference.IsRewardChest(Config.Reward);
        }

        public List<Reward> GetRewards()
        {
            return rewardService.Reference.GetRewards(Config.Reward);
        }
    }
}
