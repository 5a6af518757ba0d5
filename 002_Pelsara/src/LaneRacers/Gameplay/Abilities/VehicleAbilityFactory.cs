/*
 * ScriptableObject base for ability factories. The asset serializes the deploy, impact and loop
 * sound keys and a player-only flag and exposes them read-only. Each subclass implements
 * GetAbility to build a fresh VehicleAbility for a given vehicle and controller.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
    using Pelsara.Framework.Audio;
    using Pelsara.Framework.Audio.Library;
    using Pelsara.LaneRacers.Gameplay.Abilities;

    public abstract class VehicleAbilityFactory : ScriptableObject
    {
        [SerializeField] private AudioKeyReference deploySound;
        [SerializeField] private AudioKeyReference impactSound;
        [SerializeField] private AudioKeyReference loopSound;

        [SerializeField] private bool playOnlyForPlayer;

        public AudioKeyReference DeploySound => deploySound;
        public AudioKeyReference ImpactSound => impactSound;
        public AudioKeyReference LoopSound => loopSound;
        public bool PlayOnlyForPlayer => playOnlyForPlayer;

        public abstract VehicleAbility GetAbility(Vehicle vehicle, VehicleAbilityController controller);
    }
}
