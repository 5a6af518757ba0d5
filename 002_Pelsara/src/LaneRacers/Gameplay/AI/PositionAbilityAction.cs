/*
 * Limits an ability by race position relative to the player. A negative relativePosition fires
 * when the AI trails the player by at least that many places. A positive one fires when the AI
 * leads by at least that many places.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Gameplay.Abilities;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.AI
{
    public class PositionAbilityAction : AbilityAction
    {
        protected int relativePosition;

        public PositionAbilityAction(VehicleAbilityType abilityType, VehicleInputType inputType, int relativePosition,
            bool canBeBlocked) : base(abilityType, inputType, canBeBlocked)
        {
            this.relativePosition = relativePosition;

            ServiceInjector.InjectInto(this);
        }

        protected override float EvaluateAbilityUse(WorldContext context)
        {
            // Use oilslick if the player followes to close....
            // There is probably a better way to determine the position, but this works for now
            int playerPosition = raceController.PlayerVehicle.RaceController.RacePosition;
            // The player's position comes from the injected raceController, while the AI's own
            // position comes from the context vehicle.
            int aiPosition = context.Vehicle.RaceController.RacePosition;

            int distance = playerPosition - aiPosition;

            // With the player 2nd and the AI 4th, distance is -2. A relativePosition of -2 then
            // scores 1, and a value of -3 scores 0.
            if (relativePosition < 0 && distance <= relativePosition && aiPosition > playerPosition)
            {
                return 1f;
            }
            else if (relativePosition > 0 && distance >= relativePosition && aiPosition < playerPosition)
            {
                return 1f;
            }

            // A relativePosition of 0 always reaches this line.
            return 0f;
        }
    }
}
