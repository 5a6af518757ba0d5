/*
 * Turns race events into on-screen messages. In Start it listens on the global tracker for the
 * init and dispose events of AI and player vehicles. On init it subscribes to that vehicle's own
 * dispatcher: rocket and ram hits for AI vehicles, nitro and oil slick for the player, plus the
 * player's crash state. On dispose it releases those per-vehicle listeners again. Hit messages for
 * AI vehicles show only when the event's Owner is the player vehicle.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Database.InGameMessages;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.StateMachine.Vehicle;
using Pelsara.Localizations;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Popups
{
    public class InGameMessageService : MonoBehaviour
    {
        [Inject]
        private IWindowService windowService;
        [Inject]
        private IEventTracker globalDispatcher;

        /// <summary>
        /// Set by the player init event; until that arrives, the owner checks compare against null.
        /// </summary>
        private Vehicle playerVehicle;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        private void Start()
        {
            globalDispatcher.Listen<AiVehicleInitEvent>(OnAiVehicleInitEvent);
            globalDispatcher.Listen<AiVehicleDisposedEvent>(OnAiVehicleDisposed);
            globalDispatcher.Listen<PlayerVehicleInitEvent>(OnPlayerVehicleInitEvent);
            globalDispatcher.Listen<PlayerVehicleDisposedEvent>(OnPlayerVehicleDisposed);
        }

        private void OnAiVehicleDisposed(AiVehicleDisposedEvent obj)
        {
            // Removes the listeners this service added to the vehicle's dispatcher, so a disposed
            // vehicle stops calling back.
            obj.vehicle.Dispatcher.ReleaseAll(this);
        }

        private void OnPlayerVehicleDisposed(PlayerVehicleDisposedEvent obj)
        {
            obj.vehicle.Dispatcher.ReleaseAll(this);

            // The crash subscription is a C# event on the state, separate from the dispatcher, so
            // it is removed here by hand.
            obj.vehicle.StateMachine.GetState<CrashState>().OnEnterEvent -= OnPlayerCrashState;
        }

        private void OnPlayerVehicleInitEvent(PlayerVehicleInitEvent initEvent)
        {
            playerVehicle = initEvent.vehicle;

            playerVehicle.Dispatcher.Listen<VehicleNitroBoostEvent>(OnVehicleNitroBoost);
            playerVehicle.Dispatcher.Listen<OilSlickHitEvent>(OnAiHitByOilSlick);

            playerVehicle.StateMachine.GetState<CrashState>().OnEnterEvent += OnPlayerCrashState;
        }

        private void OnPlayerCrashState()
        {
            InGameMessageID.Red.Show(LocalizationKeys.RacePlayerHIt.Localized);
        }

        private void OnDestroy()
        {
            // Only the global listeners are released here; the per-vehicle listeners are released
            // by the dispose handlers.
            globalDispatcher.ReleaseAll(this);
        }

        private void OnAiVehicleInitEvent(AiVehicleInitEvent initEvent)
        {
            initEvent.vehicle.Dispatcher.Listen<VehicleHitRocketEvent>(OnAiHitByRocketEvent);
            initEvent.vehicle.Dispatcher.Listen<VehicleHitRamEvent>(OnAiHitByRam);
        }

        private void OnAiHitByRam(VehicleHitRamEvent obj)
        {
            if (obj.Owner == playerVehicle)
            {
                InGameMessageID.Green.Show(LocalizationKeys.RaceBullHit.Localized);
            }
        }

        /// <summary>
        /// Shown for every OilSlickHitEvent on the player's dispatcher, with no owner check.
        /// </summary>
        private void OnAiHitByOilSlick(OilSlickHitEvent obj)
        {
            InGameMessageID.Green.Show(LocalizationKeys.RaceSlimeHit.Localized);
        }

        private void OnAiHitByRocketEvent(VehicleHitRocketEvent obj)
        {
            if (obj.Owner == playerVehicle)
            {
                InGameMessageID.Green.Show(LocalizationKeys.RaceRocketHit.Localized);
            }
        }

        private void OnVehicleNitroBoost(VehicleNitroBoostEvent obj)
        {
            // Events with IsActive false produce no message; otherwise MaxedOut picks the
            // max-speed text over the normal boost text.
            if (!obj.IsActive)
            {
                return;
            }

            if (obj.MaxedOut)
            {
                InGameMessageID.Blue.Show(LocalizationKeys.RaceMaxSpeedBoost.Localized);
            }
            else
            {
                InGameMessageID.Blue.Show(LocalizationKeys.RaceSpeedBoost.Localized);
            }
        }
    }
}
