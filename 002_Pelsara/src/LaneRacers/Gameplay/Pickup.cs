/*
 * Base for track pickups that react when the VehicleTrackCollider on the same object reports a
 * vehicle entering. OnVehicleEnter filters to the player when triggerPlayerOnly is set and marks
 * the pickup for reset. It plays the character's pickup animation only when ShouldCollectPickup
 * agrees, then always calls OnPickup. The default OnPickup hides the visuals and shadow and spawns
 * the pooled hit effect at the pickup's transform. When the object is enabled again, OnReset
 * restores the visuals, but only if a pickup happened since the last reset.
 */
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Effects;
using Pelsara.Pooling;
using UnityEngine;
using UnityEngine.Serialization;

namespace Pelsara.LaneRacers.Gameplay
{
    [RequireComponent(typeof(VehicleTrackCollider))]
    public abstract class Pickup : MonoBehaviour
    {
        [SerializeField]
        private GameObject visuals;

        [SerializeField]
        private GameObject shadow;

        [SerializeField]
        private bool triggerPlayerOnly;

        [SerializeField]
        protected AudioKeyReference pickupSound;

        [SerializeField]
        [FormerlySerializedAs("afterPickupEffect")]
        private EffectPoolType hitEffect;

        private VehicleTrackCollider vehicleTrackCollider;
        private bool shouldReset;

        private void Awake()
        {
            // Runs before any subclass code, so [Inject] fields such as AbilityPickup's
            // raceController are filled here.
            ServiceInjector.InjectInto(this);

            vehicleTrackCollider = GetComponent<VehicleTrackCollider>();
            vehicleTrackCollider.OnVehicleEnterCallback += OnVehicleEnter;
        }

        private void OnVehicleEnter(Vehicle vehicle)
        {
            if (triggerPlayerOnly && !vehicle.IsPlayer())
            {
                return;
            }

            // Set even when collection is refused, because OnPickup still runs and may hide the
            // visuals.
            shouldReset = true;

            if (ShouldCollectPickup(vehicle))
            {
                vehicle.Character.AnimationController.PlayHit(CharacterAnimationController.AnimationHitType.Pickup);
            }

            OnPickup(vehicle);
        }

        protected virtual bool ShouldCollectPickup(Vehicle vehicle)
        {
            return true;
        }

        private void OnEnable()
        {
            Reset();
        }

        private void Reset()
        {
            // Skips OnReset when nothing was picked up, so an untouched pickup is not changed on
            // enable.
            if (!shouldReset)
            {
                return;
            }

            OnReset();
            shouldReset = false;
        }

        protected virtual void OnPickup(Vehicle vehicle)
        {
            visuals.SetActive(false);

            if (shadow != null)
            {
                shadow.SetActive(false);
            }

            PlayPickedupEffects();
        }

        private void PlayPickedupEffects()
        {
            // None means the pickup has no hit effect to spawn.
            if (hitEffect == EffectPoolType.None)
            {
                return;
            }
            var effectController = SimplePool.SpawnType(hitEffect).GetComponent<EffectController>();
            effectController.transform.position = transform.position;
            effectController.transform.rotation = transform.rotation;
            effectController.Play(null);
        }

        protected virtual void OnReset()
        {
            visuals.SetActive(true);

            if (shadow != null)
            {
                shadow.SetActive(true);
            }
        }

        private void OnDestroy()
        {
            // Removes the handler added in Awake.
            vehicleTrackCollider.OnVehicleEnterCallback -= OnVehicleEnter;
        }
    }
}
