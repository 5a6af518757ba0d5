/*
 * Cup challenge that counts the player's ability hits on opponents across races until a target is
 * reached. It listens on the player vehicle's dispatcher from race start, and detaches on race end
 * or quit. Completion is checked only at race end.
 */
using UnityEngine;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.Localizations;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    public class HitCompetitorsChallenge : Challenge
    {
        [SerializeField] private int opponentsToHit;
        /// <summary>
        /// Serialized, so hits add up over several races. Example: a target of 5 with 3 hits in one
        /// race and 2 in the next completes at the end of the second race.
        /// </summary>
        [SerializeField] private int opponentsHit;

        public HitCompetitorsChallenge(ICupChallengeConfigRecord config, int opponentsToHit) : base(config)
        {
            this.opponentsToHit = opponentsToHit;
        }
        public override string GetLocalizedDescription()
        {
            string description = LocalizationKeys.ChallengeDescription014.FormatLocalized(opponentsToHit);
            return description;
        }

        public override void OnRaceStart()
        {
            PlayerVehicle.Dispatcher.Listen<AbilityHitEvent>(OnAbilityHit);
        }

        public override void OnRaceEnd()
        {
            // Listeners come off before the completion check, so hits after the race ends cannot
            // add to the count.
            Unsubscribe();
            DispatchIfChallengeCompleted();
        }

        public override void OnRaceQuit()
        {
            // Hits already counted in a quit race are kept, but no completion is dispatched for
            // it.
            Unsubscribe();
        }

        private void Unsubscribe()
        {
            PlayerVehicle.Dispatcher.Release<AbilityHitEvent>(this);
        }

        public override int ProgressCurrent
        {
            get
            {
                return opponentsHit;
            }
        }

        public override int ProgressMax
        {
            get
            {
                return opponentsToHit;
            }
        }

        private void OnAbilityHit(AbilityHitEvent evt)
        {
            // Every AbilityHitEvent from the player vehicle adds one, with no check on what was
            // hit.
            opponentsHit++;
        }
    }
}
