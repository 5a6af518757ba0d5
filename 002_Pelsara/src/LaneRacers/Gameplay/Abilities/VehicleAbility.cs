/*
 * Base class for vehicle abilities that tracks charges and an AbilityState of InActive, Ready or
 * Active. Start spends a charge and marks the ability Active. Stop cancels its routine, tops
 * charges back up to the default and picks Ready or InActive from the count that remains. Charge
 * changes go through SetCharges, which dispatches an AbilityStateChangeEvent on the vehicle's
 * dispatcher when the count changes; Stop forces the event. Subclasses run timed behaviour through
 * StartAbilityRoutine so that Stop can cancel it.
 */
using System.Collections;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.Events;
using UnityEngine;
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.Effects;
using Pelsara.LaneRacers.Gameplay.Camera;
using Pelsara.LaneRacers.Gameplay.Stats;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
    public abstract class VehicleAbility
    {
        [Inject]
        protected CameraController CameraController;

        [Inject]
        protected IAudioService audioService;

        public VehicleAbilityType AbilityType { get; set; }

        public AudioKeyReference DeploySound { get; set; }

        public AudioKeyReference ImpactSound { get; set; }

        public AudioKeyReference LoopSound { get; set; }

        public bool PlayOnlyForPlayer { get; set; }

        protected Vehicle vehicle;

        private Routine abilityRoutine;

        private int defaultCharges = 0;

        private bool abilityActive = false;
        protected bool IsInstantAbility = true;
        private bool abilityEnabled = true;

        public AbilityState AbilityState { get; private set; }

        public int Charges { get; protected set; }

        protected VehicleAbility(Vehicle vehicle, int defaultCharges)
        {
            ServiceInjector.InjectInto(this);
            this.vehicle = vehicle;

            this.defaultCharges = defaultCharges;
            // Charges starts at 0, so this dispatches an event only when defaultCharges is
            // non-zero, and the starting state is Ready or InActive from that value.
            SetCharges(defaultCharges, true);
        }

        public void AddCharge(int amount = 1)
        {
            SetCharges(Charges + amount, true);
        }

        public void RemoveCharge(int amount = 1)
        {
            SetCharges(Charges - amount, true);
        }

        public virtual void Start()
        {
            if (!abilityEnabled)
            {
                return;
            }

            abilityActive = true;
            AbilityState = AbilityState.Active;
            // Passes false so the state stays Active even when the charge spent brings Charges
            // down to 0.
            SetCharges(Charges - 1, false);
        }

        public void PlaySound(AudioKeyReference audioKeyReference, AudioPlayer audioPlayer)
        {
            if (audioKeyReference == null)
            {
                return;
            }
            
            if (PlayOnlyForPlayer && !vehicle.IsPlayer() )
            {
                return;
            }
            
            audioKeyReference.Play(audioPlayer, vehicle.gameObject);
        }

        public void StopSound(AudioPlayer audioPlayer, float fadeout = 0)
        {
            // A fadeout of 0 stops the player at once; any other value fades out over that time.
            if (fadeout == 0)
            {
                audioPlayer.Stop();
            }
            else
            {
                audioPlayer.FadeOut(fadeout);
            }
        }

        public virtual void Restart()
        {
            // An ability with IsInstantAbility cleared is not restarted while Active; otherwise
            // Restart is Stop followed by Start, which spends another charge.
            if (!IsInstantAbility && abilityActive)
            {
                return;
            }
            
            Stop();
            Start();
        }

        public virtual void Stop()
        {
            abilityActive = false;
            ResetAbilityRoutine();

            var previousCharges = Charges;
            // Refills charges up to the default and keeps any extra. With a default of 1, Start
            // leaves 0 and Stop restores 1 and Ready. With a default of 0 after a pickup, Start
            // leaves 0 and Stop keeps 0 and InActive. With 3 charges and a default of 1, Start
            // leaves 2 and Stop keeps 2.
            if (Charges <= defaultCharges)
            {
                Charges = defaultCharges;
            }

            AbilityState = Charges == 0 ? AbilityState.InActive : AbilityState.Ready;
            DispatchStateEvent(previousCharges, true);
        }

        public void Enable()
        {
            abilityEnabled = true;
        }

        public void Disable()
        {
            // Stop runs even when the ability is not Active, so disabling always refreshes the
            // state and sends the forced event; Start then returns early until Enable is called.
            abilityEnabled = false;
            Stop();
        }

        public virtual void ToDefaultState()
        {
            // Unlike Stop, this discards any charges above the default, and it dispatches only if
            // the count changed.
            var previousCharges = Charges;
            Charges = defaultCharges;
            AbilityState = Charges == 0 ? AbilityState.InActive : AbilityState.Ready;
            DispatchStateEvent(previousCharges);
        }

        protected void SetCharges(int amount, bool updateState)
        {
            var previousCharges = Charges;
            Charges = amount;
            
            if (updateState)
            {
                AbilityState = Charges == 0 ? AbilityState.InActive : AbilityState.Ready;
            }
            
            DispatchStateEvent(previousCharges);
        }

        private void DispatchStateEvent(int previousCharges, bool forceEvent = false)
        {
            if (previousCharges != Charges || forceEvent)
            {
                vehicle.Dispatcher.Dispatch(this, new AbilityStateChangeEvent(vehicle, this, previousCharges));
            }
        }

        protected void StartAbilityRoutine(IEnumerator enumerator)
        {
            abilityRoutine = Routine.Start(enumerator, vehicle);
        }

        protected void ResetAbilityRoutine()
        {
            if (abilityRoutine != null)
            {
                abilityRoutine.Stop();
            }

            abilityRoutine = null;
        }
    }
}
