/*
 * Makes AI vehicles copy the player's nitro boost after the player has driven through this
 * object's track collider. It listens for player vehicle initialisation to subscribe to that
 * vehicle's nitro and obstacle-hit events. When the player's boost turns on, a routine walks the
 * AI vehicles, snapshotting the player's nitro stats, waiting triggerDelay, then writing them into
 * that AI vehicle, enabling its nitro ability and firing it. When the boost ends, after the same
 * delay, or the player hits an obstacle, the routine is stopped and nitro is disabled on every AI
 * vehicle.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.Gameplay.Stats;
using System.Collections;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    [RequireComponent(typeof(VehicleTrackCollider))]
    public class TutorialMimicNitroBoostTrigger : MonoBehaviour
    {
        [Inject]
        private RaceController raceController;

        [Inject]
        private EventTracking.IEventTracker dispatcher;

        private Vehicle playerVehicle;

        private VehicleTrackCollider trackCollider;
        /// <summary>
        /// Set by the player's first collider entry and not reset in this class, so boosts before
        /// it are ignored.
        /// </summary>
        private bool playerPassedCollider;
        /// <summary>
        /// Both base and current values of these stats are copied, index-aligned with the temporary
        /// arrays in TriggerAiAbility.
        /// </summary>
        private StatsType[] statsToCopy = new StatsType[]
        {
            StatsType.NitroBoostCharge,
            StatsType.NitroBoostSpeedBoost,
            StatsType.NitroBoostAccelerationModifer
        };
        /// <summary>
        /// Used both to look up each AI's NitroBoostAbility and as the type of the dispatched
        /// AbilityTriggerEvent.
        /// </summary>
        private VehicleAbilityType abilityType;

        [SerializeField]
        private float triggerDelay = 0.5f;

        private Routine triggerAbilityRoutine;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
            trackCollider = GetComponent<VehicleTrackCollider>();
            dispatcher.Listen<PlayerVehicleInitEvent>(this.OnPlayerVehicleInitEvent);
            trackCollider.OnVehicleEnterCallback += OnVehicleTriggerEnter;
        }

        private void OnPlayerVehicleInitEvent(PlayerVehicleInitEvent data)
        {
            this.RegisterPlayerVehicleEvents(data.vehicle);
        }

        private void RegisterPlayerVehicleEvents(Vehicle vehicle)
        {
            if (vehicle == null)
            {
                return;
            }

            // Clear off the old one
            if (this.playerVehicle != null)
            {
                // Drops every listener this object holds on the replaced vehicle, so its events no
                // longer reach here.
                this.playerVehicle.Dispatcher.ReleaseAll(this);
            }
            this.playerVehicle = vehicle;
            this.playerVehicle.Dispatcher.Listen<VehicleNitroBoostEvent>(this.OnPlayerNitroChange);
            this.playerVehicle.Dispatcher.Listen<VehicleObstacleHitEvent>(this.OnPlayerHitEvent);
        }

        private void OnDestroy()
        {
            dispatcher.ReleaseAll(this);
            trackCollider.OnVehicleEnterCallback -= OnVehicleTriggerEnter;
        }

        private void OnVehicleTriggerEnter(Vehicle vehicle)
        {
            if (vehicle.IsPlayer())
            {
                // Do not check vehicle, because its the player
                playerPassedCollider = true;
            }
        }

        private void OnPlayerNitroChange(VehicleNitroBoostEvent data)
        {
            if (!playerPassedCollider)
            {
                return;
            }

            if (data.IsActive)
            {
                // Each activation starts a new routine and overwrites the handle, so StopAbility
                // can stop only the latest one.
                triggerAbilityRoutine = Routine.Start(this.TriggerAiAbility());
            }
            else
            {
                // The end of the boost is mirrored after triggerDelay, the same lag the AI
                // vehicles started with.
                Routine.WaitForSeconds(triggerDelay, this.StopAbility);
            }
        }

        private void OnPlayerHitEvent(VehicleObstacleHitEvent obj) {
            StopAbility();
        }

        private void DisableAINitro()
        {
            for (int i = 0; i < raceController.AiVehicles.Count; i++)
            {
                raceController.AiVehicles[i].AbilityController.GetAbility<NitroBoostAbility>(abilityType).Disable();
            }
        }

        private IEnumerator TriggerAiAbility()
        {
            for (int i = 0; i < raceController.AiVehicles.Count; i++)
            {
                // copy data
                Vehicle aiVehicle = raceController.AiVehicles[i];
                // The snapshot is taken per AI vehicle just before its own delay, so vehicles are
                // boosted in turn. With three AI vehicles and the default 0.5 s delay, the last
                // one boosts about 1.5 s after the player.
                float[] playerBaseStats = new float[statsToCopy.Length];
                float[] playerCurrentStats = new float[statsToCopy.Length];
                for(int j = 0; j < statsToCopy.Length; j++)
                {
                    playerBaseStats[j] = this.raceController.PlayerVehicle.StatsContainer[statsToCopy[j]].BaseValue;
                    playerCurrentStats[j] = this.raceController.PlayerVehicle.StatsContainer[statsToCopy[j]].CurrentValue;
                }
                //delay
                yield return new WaitForSeconds(triggerDelay);
                //paste data
                for (int j = 0; j < statsToCopy.Length; j++) {
                    BaseStat stat = aiVehicle.StatsContainer[statsToCopy[j]];
                    stat.SetBaseValue(playerBaseStats[j], true);
                    stat.SetCurrentValue(playerCurrentStats[j]);
                }
                // Enabled here because StopAbility disables the nitro ability on every AI vehicle.
                aiVehicle.AbilityController.GetAbility<NitroBoostAbility>(abilityType).Enable();
                aiVehicle.Dispatcher.Dispatch(this, new AbilityTriggerEvent(abilityType));
            }
        }

        private void StopAbility()
        {
            // While the routine is still running it is stopped, and any AI car that has already
            // been enabled has its boost disabled.
            if (triggerAbilityRoutine != null && !triggerAbilityRoutine.Ended)
            {
                triggerAbilityRoutine.Stop();
            }

            // Runs even with no routine active, disabling nitro on all AI vehicles, including ones
            // never boosted.
            DisableAINitro();
        }
    }
}
