/*
 * Daily challenge base that counts events during races toward a target. EnableChallenge subscribes
 * to the game state machine: entering PlayState grabs the player vehicle and lets the subclass
 * attach its listeners, and entering ResetState detaches them. The count is serialized but hidden
 * in the inspector, so progress persists without being edited by hand.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.StateMachine.Game;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    public abstract class InRaceCounterChallenge : DailyChallenge
    {
        [SerializeField] private int target;
        [SerializeField, HideInInspector] private int count;

        public override string ChallengeProgressText()
        {
            // Example: 3 counted toward a target of 10 shows "3/10".
            return count + "/" + target;
        }

        public override bool IsComplete()
        {
            return count >= target;
        }

        /// <summary>
        /// C# events accept the same handler more than once, so each call must be matched by one
        /// DisableChallenge; two calls would count every event twice.
        /// </summary>
        public override void EnableChallenge()
        {
            GameStateMachine stateMachine = ServiceLocator.Instance.GetInstance<GameStateMachine>(true);
            stateMachine.GetState<PlayState>().OnEnterEvent += OnRaceStart;
            stateMachine.GetState<ResetState>().OnEnterEvent += OnRaceReset;
        }

        public override void DisableChallenge()
        {
            GameStateMachine stateMachine = ServiceLocator.Instance.GetInstance<GameStateMachine>(true);
            stateMachine.GetState<PlayState>().OnEnterEvent -= OnRaceStart;
            stateMachine.GetState<ResetState>().OnEnterEvent -= OnRaceReset;
        }

        /// <summary>
        /// Remembered from race start so the same vehicle can be detached on reset, after the race
        /// controller may have moved on.
        /// </summary>
        private Vehicle playerVehicle;

        private void OnRaceStart()
        {
            RaceController raceController = ServiceLocator.Instance.GetInstance<RaceController>(true);
            playerVehicle = raceController.PlayerVehicle;
            AddListeners(playerVehicle);
        }

        private void OnRaceReset()
        {
            RemoveListeners(playerVehicle);
            playerVehicle = null;
        }

        protected abstract void AddListeners(Vehicle vehicle);
        protected abstract void RemoveListeners(Vehicle vehicle);

        /// <summary>
        /// The only way subclasses change the count, one event at a time.
        /// </summary>
        protected void IncremementCounter()
        {
            count++;
        }
    }
}
