/*
 * Fades a mesh overlay's shader intensity and color with DOTween in response to the player
 * vehicle's nitro and track-boost events. The vehicle arrives through PlayerVehicleInitEvent, so
 * that event must come before race start. Its events are subscribed on entering the play state.
 * They are released, and the overlay hidden, on entering the finish-line or reset state. The two
 * active flags decide which boost may fade the overlay out. currentMaxValue stops a weaker boost
 * from replacing a stronger fade-in that is still running.
 */
using UnityEngine;
using DG.Tweening;

using Pelsara.LaneRacers.Events;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.StateMachine.Game;

namespace UnityStandardAssets.ImageEffects
{
    public class NitroOverlay : MonoBehaviour
    {
        private const string SHADER_INTENSITY_KEY = "_Intensity";
        private const string SHADER_COLOR_KEY = "_Color";

        [SerializeField] private float nitroIntensityValue = 1f;
        [SerializeField] private float nitroFullyChargedIntensityValue = 2f;
        [SerializeField] private float trackBoostIntensityValue = 0.8f;
        [SerializeField] private float lerpInTime = 1f;
        [SerializeField] private float lerpOutTime = 1f;

        /// <summary>
        /// Both services are filled by ServiceInjector.InjectInto in Awake, before any listener is
        /// registered.
        /// </summary>
        [Inject] private IEventTracker eventTracker;
        [Inject] private GameStateMachine gameStateMachine;

        private Vehicle vehicle;

        [SerializeField]
        private MeshRenderer meshRenderer;
        [SerializeField]
        private float minValue;
        [SerializeField]
        private Color nitroColor;
        [SerializeField]
        private Color nitroFullyChargedColor;
        [SerializeField]
        private Color trackBoostColor;

        /// <summary>
        /// Holds the per-renderer shader values, and also serves as the record of the current
        /// intensity that the tweens read back as their start.
        /// </summary>
        private MaterialPropertyBlock propertyBlock;

        private bool isNitroActive;
        private bool isTrackBoostActive;

        /// <summary>
        /// Target of the fade-in currently running; 0 when no fade-in is active.
        /// </summary>
        private float currentMaxValue;

        private Tween tween;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
            eventTracker.Listen<PlayerVehicleInitEvent>(OnPlayerVehicleInitEvent);

            gameStateMachine.GetState<PlayState>().OnEnterEvent += OnRaceStart;
            gameStateMachine.GetState<PlayerCrossedFinishLineState>().OnEnterEvent += OnRaceEnded;
            gameStateMachine.GetState<ResetState>().OnEnterEvent += OnRaceEnded;

            propertyBlock = new MaterialPropertyBlock();
            // Starts at the resting level; if minValue is 0.001 or less, this also disables the
            // renderer.
            SetShaderIntensity(minValue);
        }

        private void OnDestroy()
        {
            if (eventTracker != null)
            {
                eventTracker.ReleaseAll(this);
            }

            if (gameStateMachine != null)
            {
                gameStateMachine.GetState<PlayState>().OnEnterEvent -= OnRaceStart;
                gameStateMachine.GetState<PlayerCrossedFinishLineState>().OnEnterEvent -= OnRaceEnded;
                gameStateMachine.GetState<ResetState>().OnEnterEvent -= OnRaceEnded;
            }
        }

        private void OnRaceStart()
        {
            vehicle.Dispatcher.Listen<VehicleNitroBoostEvent>(OnNitroBoostAbilityEvent);
            vehicle.Dispatcher.Listen<VehicleBoostEvent>(OnNitroTrackBoostEvent);

            SetShaderIntensity(minValue);
            // Forces the renderer on, even when minValue alone would have hidden it.
            meshRenderer.enabled = true;
        }

        private void OnNitroTrackBoostEvent(VehicleBoostEvent obj)
        {
            var isActive = obj.IsActive;

            // Nitro has priority: while nitro is active, a track-boost change neither fades in nor
            // out and only updates its flag.
            if (isActive && !isNitroActive)
            {
                AnimateIn(trackBoostIntensityValue, trackBoostColor);
            }
            else if (!isNitroActive)
            {
                AnimateOut();
            }

            isTrackBoostActive = isActive;
        }

        private void OnNitroBoostAbilityEvent(VehicleNitroBoostEvent obj)
        {
            var isActive = obj.IsActive;

            if (isActive)
            {
                // A maxed-out nitro uses the stronger fully charged intensity and its own color.
                AnimateIn(!obj.MaxedOut ? nitroIntensityValue : nitroFullyChargedIntensityValue, !obj.MaxedOut ? nitroColor : nitroFullyChargedColor);
            }
            else if (!isTrackBoostActive)
            {
                // Ending nitro fades out only when no track boost is running; otherwise the
                // overlay keeps its current level.
                AnimateOut();
            }
            
            isNitroActive = isActive;
        }

        private void OnRaceEnded()
        {
            StopRoutines();

            // Vehicle listeners are released here and registered again at the next race start.
            vehicle.Dispatcher.ReleaseAll(this);
            meshRenderer.enabled = false;
            SetShaderIntensity(0);
        }

        private void OnPlayerVehicleInitEvent(PlayerVehicleInitEvent data)
        {
            // Releases the listeners on the previous vehicle, so its boosts stop driving the
            // overlay.
            if (vehicle != null)
            {
                vehicle.Dispatcher.ReleaseAll(this);
            }

            vehicle = data.vehicle;
        }

        /// <summary>
        /// Ignores a boost weaker than the fade-in in progress. With nitro fading toward 1, a track
        /// boost at 0.8 returns early, while a fully charged nitro at 2 takes over; an equal target
        /// restarts the fade. The tween starts from the current intensity, raised to at least
        /// minValue, so a restart continues without a jump. On completion StopRoutines resets
        /// currentMaxValue to 0, so after a fade-in finishes any boost can start a new one.
        /// </summary>
        private void AnimateIn(float maxValue, Color color)
        {
            if (maxValue < currentMaxValue)
            {
                return;
            }

            StopRoutines();

            var start = Mathf.Max(minValue, propertyBlock.GetFloat(SHADER_INTENSITY_KEY));
            currentMaxValue = maxValue;

            SetShaderColor(color);

            tween = DOTween.To(SetShaderIntensity, start, maxValue, lerpInTime).OnComplete(StopRoutines);
        }

        private void AnimateOut()
        {
            StopRoutines();

            // The start value is capped at the fully charged intensity, then tweened down to
            // minValue.
            var start = Mathf.Min(nitroFullyChargedIntensityValue, propertyBlock.GetFloat(SHADER_INTENSITY_KEY));

            tween = DOTween.To(SetShaderIntensity, start, minValue, lerpOutTime).OnComplete(StopRoutines);
        }

        private void SetShaderColor(Color color)
        {
            propertyBlock.SetColor(SHADER_COLOR_KEY, color);
            meshRenderer.SetPropertyBlock(propertyBlock);
        }

        private void SetShaderIntensity(float value)
        {
            propertyBlock.SetFloat(SHADER_INTENSITY_KEY, value);
            meshRenderer.SetPropertyBlock(propertyBlock);
            // Hides the renderer whenever the intensity is at or below 0.001, for example after
            // OnRaceEnded sets it to 0.
            meshRenderer.enabled = value > 0.001f;
        }

        private void StopRoutines()
        {
            if (tween != null)
            {
                // Kill(false) stops the tween where it is, without jumping to its end value.
                tween.Kill(false);
            }

            // Clearing the target lets the next AnimateIn proceed whatever its value.
            currentMaxValue = 0;
            tween = null;
        }
    }
}
