/*
 * Plays a slime splash over the lane where the player's vehicle hits an oil slick. It listens to
 * the event tracker for player vehicle creation and disposal. On creation it subscribes to that
 * vehicle's OilSlickHitEvent; on disposal it releases every handler this object registered there.
 * Each hit restarts the effect object for the target's current lane.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class SlimeHitEffect : MonoBehaviour
    {
        [Inject]
        private IEventTracker dispatcher;

        [SerializeField]
        private GameObject leftSlimeEffect;
        [SerializeField]
        private GameObject centerSlimeEffect;
        [SerializeField]
        private GameObject rightSlimeEffect;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);

            // These global subscriptions are made once in Awake and bring each new player vehicle
            // under watch.
            this.dispatcher.Listen<PlayerVehicleInitEvent>(OnVehicleInitEvent);
            this.dispatcher.Listen<PlayerVehicleDisposedEvent>(OnVehicleDesposedEvent);

            // All three effects start hidden and are also hidden again in OnDisable, so none stays
            // visible.
            this.leftSlimeEffect.SetActive(false);
            this.centerSlimeEffect.SetActive(false);
            this.rightSlimeEffect.SetActive(false);
        }

        private void OnDisable()
        {
            this.leftSlimeEffect.SetActive(false);
            this.centerSlimeEffect.SetActive(false);
            this.rightSlimeEffect.SetActive(false);
        }

        private void OnVehicleDesposedEvent(PlayerVehicleDisposedEvent data)
        {
            // Drops every listener this object added to the vehicle's dispatcher, including the
            // oil slick handler.
            data.vehicle.Dispatcher.ReleaseAll(this);
        }

        private void OnVehicleInitEvent(PlayerVehicleInitEvent data)
        {
            data.vehicle.Dispatcher.Listen<OilSlickHitEvent>(this.OnOilSlickHitEvent);
        }

        private void OnOilSlickHitEvent(OilSlickHitEvent data)
        {
            var particle = GetSlimeEffect(data.Target.PositionController.CurrentLane);

            // Turning the object off then on re-enables it, so an effect already showing starts
            // over for a new hit.
            particle.SetActive(false);
            particle.SetActive(true);
        }

        private GameObject GetSlimeEffect(TrackLane lane)
        {
            switch (lane)
            {
                // Center and any lane value not listed fall back to the centre effect.
                case TrackLane.Left:
                    return this.leftSlimeEffect;

                case TrackLane.Center:
                default:
                    return this.centerSlimeEffect;

                case TrackLane.Right:
                    return this.rightSlimeEffect;
            }
        }
    }
}
