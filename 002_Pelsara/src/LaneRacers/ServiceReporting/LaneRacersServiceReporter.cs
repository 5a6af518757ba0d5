/*
 * Connects the game's services to the service locator. LaneRacersServiceReporter registers scene
 * components and child instances in RegisterServices and removes them by type in RemoveServices.
 * StaticServiceReporter runs before the first scene loads and registers type mappings on
 * ServiceLocator.Instance. Among these are the event trackers that [Inject] fields, such as
 * ItemCollection's, resolve.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.TweakPanel;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Ambience;
using Pelsara.LaneRacers.Analytics.Events;
using Pelsara.LaneRacers.Audio;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Cinematics;
using Pelsara.LaneRacers.CloudSaving;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.Gameplay.Camera;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.InputSystem;
using Pelsara.LaneRacers.Lifecycle;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.Notifications;
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.TrackGeneration;
using Pelsara.LaneRacers.UI.Popups;
using Pelsara.Framework.Time;
using Pelsara.Framework.Audio;
using Pelsara.LaneRacers.Ads;
using UnityEngine;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Social.Facebook;
using Pelsara.Framework.GameActivities;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.Metagame;

namespace Pelsara.LaneRacers.ServiceReporting
{
    public class LaneRacersServiceReporter : MonoServiceReporter
    {
        /// <summary>
        /// These scene references are assigned in the Inspector and passed to the locator as they
        /// are in RegisterServices.
        /// </summary>
        [SerializeField] WindowManager windowManager;
        [SerializeField] CameraController cameraController;
        [SerializeField] RaceController raceController;
        [SerializeField] ReflectiveTweakPanel reflectiveTweakPanel;
        [SerializeField] CinematicController cinematicController;

        protected override void RegisterServices(Pelsara.Framework.Core.ServiceLocator.ServiceLocator locator)
        {
            // The rest of the services are registered through RegisterChildInstance, apart from
            // the five scene references and RewardFactory, which are handed to the locator
            // directly.
            this.RegisterChildInstance<RewardService>(locator);
            this.RegisterChildInstance<AbilityFactoryService>(locator);

            this.RegisterChildInstance<IAudioService>(locator);
            this.RegisterChildInstance<MusicController>(locator);
            this.RegisterChildInstance<TouchService>(locator);

            // Registered under its interface, so lookups must ask for IWindowService rather than
            // WindowManager; the tweak panel is registered the same way, under ITweakPanelService.
            locator.RegisterInstance<IWindowService>(this.windowManager);
            locator.RegisterInstance(this.cameraController);
            this.RegisterChildInstance<VehicleFactory>(locator);
            this.RegisterChildInstance<CharacterFactory>(locator);
            locator.RegisterInstance(this.raceController);
            this.RegisterChildInstance<TrackAssetsManager>(locator);

            this.RegisterChildInstance<InGameMessageService>(locator); 

            this.RegisterChildInstance<ITimeScaleController>(locator); 

            locator.RegisterInstance<ITweakPanelService>(this.reflectiveTweakPanel);

            this.RegisterChildInstance<AmbienceService>(locator);
            this.RegisterChildInstance<DailyChallengeService>(locator);

            locator.RegisterInstance(this.cinematicController);

            this.RegisterChildInstance<TimedUpdateService>(locator);

            this.RegisterChildInstance<CupsService>(locator);
            this.RegisterChildInstance<SpinTokenService>(locator);
            this.RegisterChildInstance<TutorialService>(locator);

            this.RegisterChildInstance<ThrottleLoaderService>(locator);

            this.RegisterChildInstance<PlayerLevelService>(locator);

            this.RegisterChildInstance<AudioVolumeController>(locator);

            this.RegisterChildInstance<FacebookService>(locator);

            this.RegisterChildInstance<AdsService>(locator);
            // RewardFactory is the only service created as a new plain object here instead of
            // being taken from the scene.
            locator.RegisterInstance(new RewardFactory());

            this.RegisterChildInstance<CompetitionService>(locator);
            this.RegisterChildInstance<ShopService>(locator);

            this.RegisterChildInstance<GameActivitiesService>(locator);
            this.RegisterChildInstance<LaneRacersCloudSavingService>(locator);
            this.RegisterChildInstance<NotificationService>(locator);
            this.RegisterChildInstance<AnalyticsService>(locator);
        }

        /// <summary>
        /// Removal is keyed by the type each service was registered under, so interface
        /// registrations are removed through their interfaces: IAudioService, IWindowService,
        /// ITimeScaleController and ITweakPanelService. The list also covers BasePlayerDataService,
        /// which StaticServiceReporter registers at startup rather than RegisterServices.
        /// </summary>
        protected override void RemoveServices(Pelsara.Framework.Core.ServiceLocator.ServiceLocator locator)
        {
            locator.Remove<IAudioService>();
            locator.Remove<TouchService>();
            locator.Remove<IWindowService>();
            locator.Remove<CameraController>();
            locator.Remove<VehicleFactory>();
            locator.Remove<CharacterFactory>();
            locator.Remove<RaceController>();
            locator.Remove<VehicleAbilityFactory>();
            locator.Remove<TrackAssetsManager>();
            locator.Remove<TrackGenerator>();
            locator.Remove<InGameMessageService>();
            locator.Remove<ITimeScaleController>();
            locator.Remove<ITweakPanelService>();
            locator.Remove<BasePlayerDataService>();
            locator.Remove<DailyChallengeService>();
            locator.Remove<CinematicController>();
            locator.Remove<TimedUpdateService>();
            locator.Remove<CupsService>();
            locator.Remove<SpinTokenService>();
            locator.Remove<TutorialService>();
            locator.Remove<ThrottleLoaderService>();
            locator.Remove<PlayerLevelService>();
            locator.Remove<AudioVolumeController>();
            locator.Remove<FacebookService>();
            locator.Remove<AdsService>();
            locator.Remove<GameActivitiesService>();
            locator.Remove<CompetitionService>();
            locator.Remove<RewardService>();
            locator.Remove<ShopService>();
            locator.Remove<GameActivitiesService>();
            locator.Remove<LaneRacersCloudSavingService>();
            locator.Remove<NotificationService>();
            locator.Remove<AnalyticsService>();
        }
    }

    public class StaticServiceReporter
    {
        /// <summary>
        /// Unity calls this once before the first scene loads, so these mappings exist before any
        /// scene object's Awake runs.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void OnRuntimeReportServices()
        {
            // TrackManager is mapped to itself and kept as one shared instance.
            ServiceLocator.Instance.Register<TrackManager, TrackManager>().SetAsSingleton(true);
            // There are two IEventTracker registrations. The unkeyed one is a singleton built with
            // the name format "Tracker Global {0}". The one under the "new" key is marked
            // non-singleton and uses "Tracker Instance {0}".
            ServiceLocator.Instance.Register<IEventTracker>(new EventTrackerFactory("Tracker Global {0}")).SetAsSingleton(true);
            ServiceLocator.Instance.Register<IEventTracker>("new", new EventTrackerFactory("Tracker Instance {0}")).SetAsSingleton(false);
            // Player data is requested as BasePlayerDataService and resolved to
            // LocalPlayerDataService.
            ServiceLocator.Instance.Register<BasePlayerDataService, LocalPlayerDataService>();
            ServiceLocator.Instance.Register<GameStateMachine, GameStateMachine>();
            ServiceLocator.Instance.Register<QueuedActionService, QueuedActionService>();
        }
    }
}
