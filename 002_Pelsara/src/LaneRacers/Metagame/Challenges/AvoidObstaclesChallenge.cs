/*
 * A challenge won by finishing races while hitting fewer obstacles than a per-race limit. Each
 * race start resets the crash count and subscribes to the player vehicle's obstacle-hit events,
 * and race end or quit releases that subscription.
 */
using Pelsara.Localizations;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Abilities;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    public class AvoidObstaclesChallenge : WinRaceChallenge
    {
        [SerializeField]
        int maxAmountOfCrashesPerRace;

        /// <summary>
        /// This is a per-race count, compared against maxAmountOfCrashesPerRace in
        /// CustomWinCondition.
        /// </summary>
        int crashes;
        Obstacle lastHitObstacle;

        public AvoidObstaclesChallenge(Cups.ICupChallengeConfigRecord config, int maxAmountOfCrashesPerRace, int racesToWin) : base(config, racesToWin)
        {
            this.maxAmountOfCrashesPerRace = maxAmountOfCrashesPerRace;
        }

        public override string GetLocalizedDescription()
        {
            return LocalizationKeys.ChallengeDescription013.FormatLocalized(RacesToWin, maxAmountOfCrashesPerRace);
        }

        public override void OnRaceStart()
        {
            base.OnRaceStart();
            crashes = 0;
            PlayerVehicle.Dispatcher.Listen<VehicleObstacleHitEvent>(OnVehicleObstacleHit);
        }

        public override void OnRaceEnd()
        {
            base.OnRaceEnd();
            Unsubscribe();
        }

        public override void OnRaceQuit()
        {
            base.OnRaceQuit();
            Unsubscribe();
        }

        void Unsubscribe()
        {
            PlayerVehicle.Dispatcher.Release<VehicleObstacleHitEvent>(this);
        }

        void OnVehicleObstacleHit(VehicleObstacleHitEvent evt)
        {
            // Hits taken while the Invincible ability is active do not count.
            if (PlayerVehicle.AbilityController.IsAbilityActive(VehicleAbilityType.Invincible))
                return;
            
            // Repeated hit events from the same obstacle as the last counted one are ignored, so
            // consecutive hits on one obstacle count once.
            if (evt.Obstacle == lastHitObstacle)
                return;

            lastHitObstacle = evt.Obstacle;
            crashes++;
        }

        protected override bool CustomWinCondition()
        {
            // Strictly less than: with a limit of 3, two crashes win and a third loses; a limit of
            // 0 can never be met.
            return crashes < maxAmountOfCrashesPerRace;
        }
    }
}
