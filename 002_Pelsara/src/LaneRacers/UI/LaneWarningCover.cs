/*
 * Collects per-lane threat reports during a frame and, in LateUpdate, turns them into lane cover
 * meshes that pulse in alpha. Detectors call ThreatDetected from their Update or from events.
 * LateUpdate then replays debug warnings, blinks the shared material if any lane was flagged,
 * passes each lane's flag and height to its LaneWarningMesh and clears the flags for the next
 * frame. Tracking runs only between a start-race transition, which captures the player vehicle,
 * and a reset transition, which drops it.
 */
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.StateMachine.Game;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    /// <summary>
    /// Per-lane scratch state. SetThreatDetected sets ThreatDetected and ThreatHeight, and
    /// UpdateLane clears them each LateUpdate, so they hold one frame's reports. DebugInfo keeps
    /// the last debug event for the lane until a new one replaces it.
    /// </summary>
    public class WarningContainer
    {
        public readonly LaneWarningMesh Mesh;

        public bool ThreatDetected;
        public float ThreatHeight;

        public DebugRocketWarningEvent DebugInfo;

        public WarningContainer(LaneWarningMesh mesh)
        {
            Mesh = mesh;
        }
    }

    public class LaneWarningCover : MonoBehaviour
    {
        [SerializeField]
        private float blinkTime = 1;
        [SerializeField]
        private float minAlpha = 0.5f;
        [SerializeField]
        private float heightMultiplier;

        [Inject]
        private IWindowService windowService;
        [Inject]
        private EventTracking.IEventTracker globalDispatcher;
        [Inject]
        private GameStateMachine gameStateMachine;
        [Inject]
        private RaceController raceController;

        [SerializeField]
        private GameObject leftLane;
        [SerializeField]
        private GameObject middleLane;
        [SerializeField]
        private GameObject rightLane;

        /// <summary>
        /// Holds one entry per lane, filled in Awake; looking up any other lane value throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<Blocks.TrackLane, WarningContainer> laneWarnings = new Dictionary<Blocks.TrackLane, WarningContainer>();
        

        private Vehicle playerVehicle;
        private bool initialized;
        private Material coverMaterial;
        /// <summary>
        /// Any lane report sets this, and the end of LateUpdate clears it; it gates the alpha
        /// blink.
        /// </summary>
        private bool anyThreatDetected;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);

            // OnDestroy undoes these subscriptions; the debug listener is released by owner rather
            // than by handler.
            gameStateMachine.GetTransition<StartRaceTransition>().OnStartTransitionEvent += OnStartGameEvent;
            gameStateMachine.GetTransition<ResetTransition>().OnStartTransitionEvent += OnResetGameEvent;
            globalDispatcher.Listen<DebugRocketWarningEvent>(OnDebugRocketWarningEvent);

            this.laneWarnings[Blocks.TrackLane.Left] = new WarningContainer(new LaneWarningMesh(this.leftLane, Blocks.TrackLane.Left));
            this.laneWarnings[Blocks.TrackLane.Center] = new WarningContainer(new LaneWarningMesh(this.middleLane, Blocks.TrackLane.Center));
            this.laneWarnings[Blocks.TrackLane.Right] = new WarningContainer(new LaneWarningMesh(this.rightLane, Blocks.TrackLane.Right));
            // Only the middle lane's shared material is read and tinted, so every renderer that
            // shares this material shows the same alpha.
            this.coverMaterial = this.middleLane.GetComponent<MeshRenderer>().sharedMaterial;
        }

        private void OnDestroy()
        {
            gameStateMachine.GetTransition<StartRaceTransition>().OnStartTransitionEvent -= OnStartGameEvent;
            gameStateMachine.GetTransition<ResetTransition>().OnStartTransitionEvent -= OnResetGameEvent;
            globalDispatcher.Release<DebugRocketWarningEvent>(this);
        }

        private void OnDebugRocketWarningEvent(DebugRocketWarningEvent obj)
        {
            // Keeps only the latest event per lane; UpdateDebugWarnings replays it every frame
            // until its EndTime passes.
            this.laneWarnings[obj.TrackLane].DebugInfo = obj;
        }

        /// <summary>
        /// Requires playerVehicle to be set, which happens between the start and reset transitions,
        /// because the first step reads the player's current lane.
        /// </summary>
        public void ThreatDetected(Blocks.TrackLane lane, float groundHeight)
        {
            if (lane == this.playerVehicle.PositionController.CurrentLane)
            {
                var playerIsJumping = this.playerVehicle.HeightController.GroundHeight > 0;
                var threatIsJumping = groundHeight > 0;
                // In the player's own lane, a threat is dropped only when the player is airborne
                // and the threat is grounded. For example, player height 2 and threat height 0
                // give true and false, so nothing is reported. Other lanes always report.
                if (playerIsJumping == threatIsJumping || threatIsJumping) // either both jumping, both grounded or threat is jumping.
                {
                    this.SetThreatDetected(lane, groundHeight);
                }
            }
            else
            {
                this.SetThreatDetected(lane, groundHeight);
            }
        }

        private void SetThreatDetected(Blocks.TrackLane lane, float groundHeight)
        {
            this.laneWarnings[lane].ThreatDetected = true;
            this.laneWarnings[lane].ThreatHeight = groundHeight;
            this.anyThreatDetected = true;   
        }

        private void OnStartGameEvent()
        {
            this.playerVehicle = raceController.PlayerVehicle;
            this.initialized = true;
        }

        private void OnResetGameEvent()
        {
            this.initialized = false;
            this.playerVehicle = null;
        }

        private void LateUpdate()
        {
            // Before a race starts playerVehicle is null, so this return keeps UpdateLane from
            // dereferencing it.
            if (this.initialized == false)
            {
                return;
            }
            
            // Debug replays run first so they count toward this frame's blink and lane updates.
            this.UpdateDebugWarnings(Blocks.TrackLane.Left);
            this.UpdateDebugWarnings(Blocks.TrackLane.Center);
            this.UpdateDebugWarnings(Blocks.TrackLane.Right);

            if (this.anyThreatDetected)
            {
                // Maps a sine wave with a period of blinkTime seconds from [-1,1] to [0,1]. With
                // blinkTime 1 and minAlpha 0.5: at t=0.25, sin=1, factor 1, alpha 1; at t=0.75,
                // factor 0, alpha 0.5.
                float factor = Mathf.Clamp01((Mathf.Sin(Time.time * Mathf.PI * 2f / this.blinkTime) + 1f) / 2f);
                float alpha = this.minAlpha + ((1 - this.minAlpha) * factor);

                // With no lane flagged, the alpha keeps its last value; the lane meshes are hidden
                // by UpdateLane anyway.
                var color = this.coverMaterial.GetColor("_TintColor");
                color.a = alpha;
                this.coverMaterial.SetColor("_TintColor", color);
            }

            this.UpdateLane(Blocks.TrackLane.Left);
            this.UpdateLane(Blocks.TrackLane.Center);
            this.UpdateLane(Blocks.TrackLane.Right);

            this.anyThreatDetected = false;
        }

        private void UpdateLane(Blocks.TrackLane lane)
        {
            var laneInfo = this.laneWarnings[lane];

            // The cover sits at the lower of the player and threat heights, plus heightMultiplier.
            // For example, player at 3, threat at 0 and multiplier 0.2 give 0.2. Clearing the
            // flags afterwards means a lane shows only if it is reported again next frame.
            var groundHeight = Mathf.Min(this.playerVehicle.HeightController.GroundHeight, laneInfo.ThreatHeight);
            laneInfo.Mesh.Update(this.playerVehicle, laneInfo.ThreatDetected, this.heightMultiplier + groundHeight);
            laneInfo.ThreatDetected = false;
            laneInfo.ThreatHeight = 0;
        }

        private void UpdateDebugWarnings(Blocks.TrackLane lane)
        {
            var warning = this.laneWarnings[lane];

            // Replays while EndTime is still after Time.time; going through ThreatDetected applies
            // the same own-lane jump filter.
            if (warning.DebugInfo != null && warning.DebugInfo.EndTime > Time.time)
            {
                this.ThreatDetected(lane, warning.DebugInfo.Height);
            }
        }
    }
}
