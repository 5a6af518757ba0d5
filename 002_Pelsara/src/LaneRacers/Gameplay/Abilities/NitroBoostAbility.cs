using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Effects;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Camera;
using Pelsara.LaneRacers.Gameplay.Stats;
using System.Collections;
using Pelsara.LaneRacers.Sheets;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
    /// <summary>
    /// Nitro ability with no starting charges; availability follows the NitroBoostCharge stat, not
    /// a cooldown.
    /// </summary>
    public class NitroBoostAbility : VehicleAbility
    {
        private StatModifierValue boostModifier;
        private StatModifierValue accelerationModifier;
        private StatModifierPercentage boostChargeModifier;
        private float CAM_SHAKE_STRENGH = 4f;
        private float CAM_SHAKE_DURATION = 0.15f;
        private float CAM_SHAKE_SPEED = 8f;

        [Inject]
        private RaceController raceController;

        public NitroBoostAbility(Vehicle vehicle, VehicleAbilityController controller) : base(vehicle, 0)
        {
            ServiceInjector.InjectInto(this);
            // Acceleration and speed boosts come from the stats' base values; the speed boost
            // value is refreshed from the current stat on every Start.
            accelerationModifier = new StatModifierValue(vehicle.StatsContainer[StatsType.NitroBoostAccelerationModifer].BaseValue);
            boostModifier = new StatModifierValue(vehicle.StatsContainer[StatsType.NitroBoostSpeedBoost].BaseValue);
            // A -1 percentage modifier on the charge rate, so nitro does not recharge while it is
            // being burned.
            boostChargeModifier = new StatModifierPercentage(-1);

            // Check nitro charge as stat changes
            vehicle.Dispatcher.Listen<OnStatChangedEvent>(OnStatChanged);
        }

        private void OnStatChanged(OnStatChangedEvent data)
        {
            // Every stat change is dispatched here, so anything but the nitro charge is ignored.
            if (data.stat.StatType != StatsType.NitroBoostCharge)
            {
                return;
            }

            // Make sure the player can still use nitro if needed
            float minRequiredCharge = vehicle.StatsContainer[StatsType.NitroBoostMinRequiredCharge].BaseValue;
            // Dropping below the minimum while Ready removes the charge, so a nearly empty tank
            // cannot be fired.
            if (AbilityState == AbilityState.Ready && data.stat.CurrentValue < minRequiredCharge)
            {
                SetCharges(0, true);
            }

            // If ready to use nitro again turn it back on
            if (AbilityState == AbilityState.InActive && data.stat.CurrentValue >= minRequiredCharge)
            {
                // Only the InActive state is restored, so refilling during an active boost does
                // not grant a second charge.
                SetCharges(1, true);
                boostModifier = new StatModifierValue(0);
            }
        }

        /// <summary>
        /// Left empty on purpose: triggering again while active must not restart the drain or stack
        /// modifiers.
        /// </summary>
        public override void Restart()
        {
            // Can't restart nitro boost -- nitro will be drained more
        }

        public override void Start()
        {
            base.Start();
            // A disabled ability is not started by the base, so nothing is applied.
            if (AbilityState != AbilityState.Active)
            {
                return;
            }

            // Nitro cancels oil slick slowdown and stun before its own modifiers are applied.
            vehicle.AbilityController.StopAbility(VehicleAbilityType.OilslickEffect);
            vehicle.AbilityController.StopAbility(VehicleAbilityType.Stunned);

            // Setup modifiers
            var boostStat = vehicle.StatsContainer[StatsType.NitroBoostSpeedBoost];
            var nitroChargeStat = vehicle.StatsContainer[StatsType.NitroBoostCharge];

            // Read at start time so upgrades to the boost stat apply to the next use.
            boostModifier.Value = boostStat.CurrentValue;
            vehicle.StatsContainer[StatsType.MovementSpeed].AddModifier(boostModifier);
            vehicle.StatsContainer[StatsType.Acceleration].AddModifier(accelerationModifier, true);
            vehicle.StatsContainer[StatsType.NitroBoostChargeRate].AddModifier(boostChargeModifier, true);

            // AOE stun if the nitro boost is maxed out
            bool maxedOut = nitroChargeStat.IsMaxedOut();
            // The AOE stun and camera shake fire only when the charge is full at the moment of
            // activation; the drain starts after this check.
            if (maxedOut)
            {
                vehicle.Dispatcher.Dispatch(this, new AbilityTriggerEvent(VehicleAbilityType.AoeStun));
                vehicle.Dispatcher.Dispatch(this, new CameraShakeEvent(CAM_SHAKE_STRENGH, CAM_SHAKE_SPEED, CAM_SHAKE_DURATION));
            }

            // Setup visuals
            vehicle.AnimationController.PlayStartRace();
            vehicle.DispatchCameraOperatorAddToStackEvent(CameraConfig.NitroBoostCameraConfig);

            // Start nitro boost
            StartAbilityRoutine(DrainNitroEnumerator());

            // Dispatch event
            vehicle.Dispatcher.Dispatch(this, new VehicleNitroBoostEvent(true, maxedOut));

            // Need to stop ability if we crash through an obsticle
            vehicle.Dispatcher.Listen<VehicleObstacleHitEvent>(OnBreakThroughObstacle);

            PlaySound(LoopSound, vehicle.NitroAudioPlayer);
        }

        /// <summary>
        /// Only a breakthrough ends the boost early; other collision types leave it running.
        /// </summary>
        private void OnBreakThroughObstacle(VehicleObstacleHitEvent data)
        {
            if(data.CollisionType == ObstacleCollisionType.Breakthrough)
            {
                Stop();
            }
        }

        /// <summary>
        /// Burns charge at a fixed rate per second until it reaches zero. For example, 100 charge
        /// at 25 per second lasts 4 seconds.
        /// </summary>
        private IEnumerator DrainNitroEnumerator()
        {
            while (vehicle.StatsContainer[StatsType.NitroBoostCharge].CurrentValue > 0)
            {
                vehicle.StatsContainer[StatsType.NitroBoostCharge].AdjustValue(-Time.deltaTime * SettingsSheet.NitroBoostBurndownPerSecond);
                yield return null;
            }

            // Destroy nitro boost
            Stop();
        }

        /// <summary>
        /// After the reset, the ability is re-armed only if the charge still meets the minimum,
        /// which keeps the rule in OnStatChanged.
        /// </summary>
        public override void ToDefaultState()
        {
            base.ToDefaultState();

            // If enough nitro then make ready, else unvailable
            float minRequiredCharge = vehicle.StatsContainer[StatsType.NitroBoostMinRequiredCharge].BaseValue;
            if (vehicle.StatsContainer[StatsType.NitroBoostCharge].CurrentValue >= minRequiredCharge)
            {
                SetCharges(1, true);
            }
        }

        /// <summary>
        /// Removes exactly the modifier instances added in Start, so the fields must not be swapped
        /// out while the boost is active.
        /// </summary>
        public override void Stop()
        {
            base.Stop();

            // Stop modifiers
            vehicle.StatsContainer[StatsType.MovementSpeed].RemoveModifier(boostModifier);
            vehicle.StatsContainer[StatsType.Acceleration].RemoveModifier(accelerationModifier, true);
            vehicle.StatsContainer[StatsType.NitroBoostChargeRate].RemoveModifier(boostChargeModifier, true);

            // If enough nitro then make ready, else unvailable
            float minRequiredCharge = vehicle.StatsContainer[StatsType.NitroBoostMinRequiredCharge].BaseValue;
            // The charge is restored here because the drain may stop early, on a breakthrough,
            // with enough nitro left.
            if (vehicle.StatsContainer[StatsType.NitroBoostCharge].CurrentValue >= minRequiredCharge)
            {
                SetCharges(1, true);
            }

            // Stop visuals
            vehicle.DispatchCameraOperatorRemoveFromStackEvent(CameraConfig.NitroBoostCameraConfig);

            // Dispatch end nitro event
            vehicle.Dispatcher.Dispatch(this, new VehicleNitroBoostEvent(false, false));

            // Stop listening for breakthroughing
            vehicle.Dispatcher.Release<VehicleObstacleHitEvent>(this);

            // The loop sound fades out over half a second rather than cutting off.
            StopSound(vehicle.NitroAudioPlayer, 0.5f);
        }
    }
}
