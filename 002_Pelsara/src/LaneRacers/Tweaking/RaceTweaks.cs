/*
 * Tweak actions that end the current race with the player in a chosen place from 1 to 4. Finish
 * renumbers the AI vehicles into the other places, sets the player's place, marks the player as
 * across the line and then moves the game state machine on.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.TweakPanel;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.StateMachine.Game;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pelsara.LaneRacers.Tweaking
{
    [TweakableClass("General")]
    public class RaceTweaks : MonoBehaviour
    {
        [TweakAction]
        private void FinishFirst()
        {
            Finish(1);
        }

        [TweakAction]
        private void FinishSecond()
        {
            Finish(2);
        }

        [TweakAction]
        private void FinishThird()
        {
            Finish(3);
        }

        [TweakAction]
        private void FinishFourth()
        {
            Finish(4);
        }

        private void Finish(int position)
        {
            var raceController = ServiceLocator.Instance.GetInstance<RaceController>(true);
            var playerRacer = raceController.PlayerVehicle.RaceController;

            // The AI vehicles keep their current relative order but are renumbered from 1,
            // skipping the player's place. E.g. place 2 with three AI vehicles: they get 1, 3 and
            // 4.
            List<Vehicle> aiVehicles = raceController.AiVehicles.OrderBy(x => x.RaceController.RacePosition).ToList();
            int i = 1;

            for (int j = 0; j < aiVehicles.Count; j++)
            {
                Vehicle vehicle = aiVehicles[j];

                if (i == position)
                {
                    i++;
                }

                vehicle.RaceController.SetRacePosition(i);
                i++;
            }

            playerRacer.SetRacePosition(position);

            // Every position is set before the finish is recorded and before the state transition
            // runs.
            playerRacer.CrossedFinishline();

            var stateMachine = ServiceLocator.Instance.GetInstance<GameStateMachine>(true);
            stateMachine.DoTransition<PlayerCrossedFinishLineTransition>();
        }
    }

}
