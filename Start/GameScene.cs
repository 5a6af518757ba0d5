// The host's part for the game: builds the "Game" scene's objects with the game's own classes, as Unity would load
// the scene, and prints each state the game state machine enters and each window shown or hidden.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.Framework.GameActivities;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Time;
using Pelsara.Framework.TweakPanel;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers;
using Pelsara.LaneRacers.Ads;
using Pelsara.LaneRacers.Ambience;
using Pelsara.LaneRacers.Analytics.Events;
using Pelsara.LaneRacers.Audio;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Cinematics;
using Pelsara.LaneRacers.CloudSaving;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Camera;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.InputSystem;
using Pelsara.LaneRacers.Lifecycle;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Metagame.Challenges;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.Notifications;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.ServiceReporting;
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.Social;
using Pelsara.LaneRacers.Snapshots.Snapshots;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.Tweaking;
using Pelsara.LaneRacers.UI;
using Pelsara.LaneRacers.UI.MainMenu;
using Pelsara.LaneRacers.UI.Popups;
using Pelsara.LaneRacers.UI.Widgets;
using Pelsara.LaneRacers.UI.Windows.PodiumSequence;
using Pelsara.LaneRacers.UI.Windows.Settings;
using Pelsara.LaneRacers.UI.Windows.ConfirmPurchase;
using Pelsara.LaneRacers.UI.Windows.UpsellPurchasePopup;
using Pelsara.LaneRacers.UI.CloudRestoring;
using Pelsara.Metagame;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Start
{
    /// <summary>
    /// The "Game" scene: the service reporter with every service it registers on its children, a canvas with the
    /// windows the game flow opens and the window manager that finds them in the scene, the camera, race and cinematic controllers, the tweak panel,
    /// the game state machine's controller and the event system. An object whose serialized values are data is
    /// instantiated from its file "Scene/&lt;name&gt;" under Resources. Load activates it all as one batch, as a
    /// scene load does; the caller steps the frames.
    /// </summary>
    public class GameScene
    {
        private const string DataFolder = "Scene/";
        private const int MaxPlaceholderDepth = 3;
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// The services LaneRacersServiceReporter registers from its children, in its order.
        /// </summary>
        private static readonly Type[] Services =
        {
            typeof(RewardService), typeof(AbilityFactoryService), typeof(AudioService), typeof(MusicController),
            typeof(TouchService), typeof(VehicleFactory), typeof(CharacterFactory), typeof(TrackAssetsManager),
            typeof(InGameMessageService), typeof(TimeScaleController), typeof(AmbienceService),
            typeof(DailyChallengeService), typeof(TimedUpdateService), typeof(CupsService), typeof(SpinTokenService),
            typeof(TutorialService), typeof(ThrottleLoaderService), typeof(PlayerLevelService),
            typeof(AudioVolumeController), typeof(LaneRacersFacebookService), typeof(AdsService), typeof(CompetitionService),
            typeof(ShopService), typeof(GameActivitiesService), typeof(LaneRacersCloudSavingService),
            typeof(NotificationService), typeof(LaneRacersAnalyticsService)
        };

        /// <summary>
        /// The developer tweaks the tweak panel lists, one object each.
        /// </summary>
        private static readonly Type[] Tweaks =
        {
            typeof(PlayerDataTweaks), typeof(TutorialTweaks), typeof(CupTweaks), typeof(RaceTweaks), typeof(CarTweaks),
            typeof(StorageTweaks), typeof(NotificationTweaks), typeof(TimeTweaks), typeof(DebugOverlay)
        };

        /// <summary>
        /// The screen events of UIAnalyticsEvent.ParametersID, by the name of the window that sends its own when shown.
        /// </summary>
        private static readonly Dictionary<string, string> ScreenEvents = new Dictionary<string, string>
        {
            { "MenuWindow", UIAnalyticsEvent.ParametersID.UI_SCREEN_MENU_WINDOW },
            { "PauseWindow", UIAnalyticsEvent.ParametersID.UI_SCREEN_PAUSE_WINDOW },
            { "RewardsWindow", UIAnalyticsEvent.ParametersID.UI_SCREEN_REWARDS_WINDOW },
            { "VehicleSelectWindow", UIAnalyticsEvent.ParametersID.UI_SCREEN_VEHICLE_SELECT_WINDOW },
            { "CharacterCustomizationWindow", UIAnalyticsEvent.ParametersID.UI_SCREEN_CHARACTER_CUSTOMIZATION_WINDOW },
            { "CupWindow", UIAnalyticsEvent.ParametersID.UI_SCREEN_CUP_WINDOW },
            { "PresentRewardWindow", UIAnalyticsEvent.ParametersID.UI_SCREEN_PRESENT_REWARD_WINDOW },
            { "PlayerLevelUpWindow", UIAnalyticsEvent.ParametersID.UI_SCREEN_PLAYER_LEVEL_UP_WINDOW },
            { "SettingsWindow", UIAnalyticsEvent.ParametersID.UI_SCREEN_SETTINGS_MENU },
            { "PodiumSequenceWindow", UIAnalyticsEvent.ParametersID.UI_SCREEN_PODIUM_SEQUENCE_WINDOW },
            { "CupEndWindowPopup", UIAnalyticsEvent.ParametersID.UI_SCREEN_CUP_END_WINDOW_POPUP },
            { "CupStartWindowPopup", UIAnalyticsEvent.ParametersID.UI_SCREEN_CUP_START_WINDOW_POPUP },
            { "ChestRewardWindow", UIAnalyticsEvent.ParametersID.UI_SCREEN_CHEST_REWARD_WINDOW },
            { "TierCompletedWindow", UIAnalyticsEvent.ParametersID.UI_SCREEN_TIER_COMPLETED_WINDOW },
            { "ChallengeCompleteWindow", UIAnalyticsEvent.ParametersID.UI_SCREEN_CHALLENGE_COMPLETE_WINDOW },
            { "ShopWindow", UIAnalyticsEvent.ParametersID.UI_SCREEN_SHOP_WINDOW },
            { "CloudRestoringWindow", UIAnalyticsEvent.ParametersID.UI_SCREEN_CLOUD_RESTORING_WINDOW }
        };

        private readonly List<GameObject> roots = new List<GameObject>();
        private Transform canvas;

        /// <summary>
        /// Holds the placeholders of prefab fields; it stays inactive, so they do not wake, as prefab assets.
        /// </summary>
        private static Transform prefabs;

        public LaneRacersServiceReporter Reporter { get; private set; }

        public WindowManager WindowManager { get; private set; }

        public RaceController RaceController { get; private set; }

        public GameStateMachine StateMachine
        {
            get { return ServiceLocator.Instance.GetInstance<GameStateMachine>(); }
        }

        /// <summary>
        /// Runs the game's [RuntimeInitializeOnLoadMethod] methods, builds the scene and activates it (Awake and
        /// OnEnable); the first frame's Start is left to the caller's first step.
        /// </summary>
        public static GameScene Load()
        {
            Runner.RunInitializeOnLoadMethods(typeof(GameStateMachine).Assembly);
            GameScene scene = new GameScene();
            scene.Build();
            Runner.Activate(scene.roots.ToArray());
            scene.Watch();
            return scene;
        }

        #region Building

        private void Build()
        {
            prefabs = new GameObject("Prefabs").transform;
            prefabs.gameObject.SetActive(false);
            GameObject reporter = Root("LaneRacersServiceReporter");
            Reporter = reporter.AddComponent<LaneRacersServiceReporter>();
            foreach (Type service in Services)
            {
                Part(reporter.transform, service);
            }

            CameraController camera = (CameraController)Part(null, typeof(CameraController));
            GameObject mainCamera = Child(camera.transform, "Main Camera");
            Set(camera, "camera", mainCamera.AddComponent<Camera>());
            Set(camera, "aspectRatioFov", mainCamera.AddComponent<AspectRatioFov>());
            // The windows ask for the cinematics when the manager initializes them. The cinematics wake before the race
            // controller: on the reset transition the podium gives its characters back to the race's vehicles before the
            // race controller replaces those vehicles.
            CinematicController cinematics = (CinematicController)Part(null, typeof(CinematicController));
            RaceController = (RaceController)Part(null, typeof(RaceController));
            Part(null, typeof(Pelsara.LaneRacers.Effects.EffectPoolController));
            Part(null, typeof(SnapshotSystem));

            // The windows wake before the manager, which initializes and hides them in its Awake.
            canvas = Root("Canvas").transform;
            canvas.gameObject.AddComponent<Canvas>();
            BuildWindows();
            WindowManager = Root("WindowManager").AddComponent<WindowManager>();
            Set(WindowManager, "windowSearchScope", WindowSearchScope.InScene);

            GameObject console = Root("ConsoleOpenTweakPanel");
            console.AddComponent<ConsoleOpenTweakPanel>();
            ReflectiveTweakPanel tweakPanel = Child(console.transform, "ReflectiveTweakPanel").AddComponent<ReflectiveTweakPanel>();
            Transform tweaks = Root("Tweaks").transform;
            foreach (Type tweak in Tweaks)
            {
                Part(tweaks, tweak);
            }

            Root("GameStateMachineController").AddComponent<GameStateMachineController>();
            Root("EventSystem").AddComponent<EventSystem>();

            Set(Reporter, "windowManager", WindowManager);
            Set(Reporter, "cameraController", camera);
            Set(Reporter, "raceController", RaceController);
            Set(Reporter, "reflectiveTweakPanel", tweakPanel);
            Set(Reporter, "cinematicController", cinematics);

            foreach (GameObject root in roots)
            {
                Fill(root, 0);
            }
        }

        /// <summary>
        /// One object per window the game flow opens, named after its WindowID, on the layer it is shown in.
        /// </summary>
        private void BuildWindows()
        {
            AddWindow(WindowID.CharacterSelectWindow, WindowLayer.Main, typeof(Window), typeof(CharacterSelectWindow));
            AddWindow(WindowID.ComicPlayer, WindowLayer.Foreground, typeof(ComicPlayerWindow));
            AddWindow(WindowID.SignupWindow, WindowLayer.Main, typeof(Window), typeof(SignupWindow));
            GameObject menu = AddWindow(WindowID.MenuWindow, WindowLayer.Main, typeof(Window), typeof(MenuWindow));
            Set(menu.GetComponent<MenuWindow>(), "startGameCollider", Child(menu.transform, "UIInput").AddComponent<UIInput>());
            foreach (DailyChallengeLevel level in new[] { DailyChallengeLevel.Easy, DailyChallengeLevel.Medium, DailyChallengeLevel.Hard })
            {
                Set(Make(menu.transform, level.Name + "DailyChallenge", typeof(DailyChallengeWidget), typeof(Button)), "dailyChallengeLevel", level);
            }

            Make(menu.transform, "WindowButtonGUIs", typeof(WindowButtonGUIs));

            AddWindow(WindowID.TopBarWindow, WindowLayer.TopBar, typeof(TopBarWindow));
            AddWindow(WindowID.CupStartWindowPopup, WindowLayer.Popup, typeof(Window), typeof(CupStartPopupWindow));
            AddWindow(WindowID.CupEndWindowPopup, WindowLayer.Popup, typeof(Window), typeof(CupEndedPopupWindow));
            GameObject hud = AddWindow(WindowID.HudWindow, WindowLayer.Main, typeof(Window));
            Child(hud.transform, "UIInput").AddComponent<UIInput>();
            Child(hud.transform, "GameplayPanel").AddComponent<GameplayPanel>();
            Child(hud.transform, "PauseWidget").AddComponent<PauseWidget>();
            AddWindow(WindowID.InGameMessageWindow, WindowLayer.Foreground, typeof(InGameMessageWindow));
            AddWindow(WindowID.GameplayTutorialWindow, WindowLayer.Popup, typeof(GameplayTutorialWindow));
            AddWindow(WindowID.PauseWindow, WindowLayer.Popup, typeof(Window), typeof(PauseWindow));
            AddWindow(WindowID.FadeOverlayWindow, WindowLayer.Foreground, typeof(Window));
            AddWindow(WindowID.PodiumSequenceWindow, WindowLayer.Main, typeof(PodiumSequenceWindow));
            AddWindow(WindowID.PopupMessageWindow, WindowLayer.Foreground, typeof(Window), typeof(MessagePopupWindow));
            AddWindow(WindowID.ChallengeCompleteWindow, WindowLayer.Popup, typeof(Window));
            AddWindow(WindowID.TierCompletedWindow, WindowLayer.Popup, typeof(TierCompletedWindow));
            AddWindow(WindowID.RewardsWindow, WindowLayer.Main, typeof(Window), typeof(RewardsWindow));
            AddWindow(WindowID.PresentRewardWindow, WindowLayer.Popup, typeof(PresentRewardWindow));
            AddWindow(WindowID.SettingsWindow, WindowLayer.Main, typeof(Window), typeof(SettingsPopup));
            AddWindow(WindowID.SimplePopupWindow, WindowLayer.Popup, typeof(Window), typeof(SimplePopupWindow));
            // The cloud offer, a layer below the popups, stays open beside the cup popup until the player chooses.
            AddWindow(WindowID.CloudRestoringWindow, WindowLayer.Foreground, typeof(CloudRestoringWindow));
            AddWindow(WindowID.ShopWindow, WindowLayer.Main, typeof(Window));
            AddWindow(WindowID.ConfirmPurchaseWindow, WindowLayer.Popup, typeof(ConfirmPurchaseWindow));
            AddWindow(WindowID.UpsellPurchasePopupWindow, WindowLayer.Popup, typeof(UpsellPurchasePopupWindow));
            AddWindow(WindowID.ProcessingPurchaseWindow, WindowLayer.Popup, typeof(Window));
            AddWindow(WindowID.PlayerLevelUpWindow, WindowLayer.Popup, typeof(Window));
            AddWindow(WindowID.ChestRewardWindow, WindowLayer.Popup, typeof(ChestRewardWindow));
            AddWindow(WindowID.TooltipPopupWindow, WindowLayer.Popup, typeof(Window), typeof(TooltipPopupWindow));
            AddWindow(WindowID.CupWindow, WindowLayer.Main, typeof(Window));
            // The overview opens the vehicle screens over it, a layer up, and stays open under them.
            AddWindow(WindowID.VehicleOverviewWindow, WindowLayer.Main, typeof(Window));
            AddWindow(WindowID.VehicleSelectWindow, WindowLayer.Foreground, typeof(Window));
            AddWindow(WindowID.UpgradeVehicleWindow, WindowLayer.Foreground, typeof(Window));
            AddWindow(WindowID.VehicleVisualsWindow, WindowLayer.Foreground, typeof(Window));
            AddWindow(WindowID.CharacterCustomizationWindow, WindowLayer.Main, typeof(Window), typeof(CharacterOverviewWindow));
        }

        private GameObject AddWindow(WindowID id, WindowLayer layer, params Type[] components)
        {
            GameObject window = Make(canvas, id != null ? id.Name : components.Last().Name, components).gameObject;
            Window control = window.GetComponent<Window>();
            control.ID = id;
            Set(control, "layer", layer);
            string screenEvent;
            if (ScreenEvents.TryGetValue(window.name, out screenEvent))
            {
                WindowUIAnalyticsEvent analytics = window.AddComponent<WindowUIAnalyticsEvent>();
                Set(analytics, "submitWhen", WindowState.Shown);
                Set(analytics, "eventID", screenEvent);
            }

            return window;
        }

        private GameObject Root(string name)
        {
            GameObject root = new GameObject(name);
            root.SetActive(false);
            roots.Add(root);
            return root;
        }

        private static GameObject Child(Transform parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent, false);
            return child;
        }

        private Component Part(Transform parent, Type type)
        {
            return Make(parent, type.Name, type);
        }

        /// <summary>
        /// The object of that name under the parent (a new root when null), carrying the components (the first one
        /// is returned): a copy of its data file "Scene/&lt;name&gt;" (saved inactive) when there is one, else a new
        /// object.
        /// </summary>
        private Component Make(Transform parent, string name, params Type[] components)
        {
            GameObject data = Data(name);
            GameObject made;
            if (data == null)
            {
                made = parent == null ? Root(name) : Child(parent, name);
            }
            else
            {
                made = Object.Instantiate(data, parent);
                made.name = name;
                if (parent == null)
                {
                    roots.Add(made);
                }
                else
                {
                    made.SetActive(true);
                }
            }

            foreach (Type component in components)
            {
                if (made.GetComponent(component) == null)
                {
                    made.AddComponent(component);
                }
            }

            return made.GetComponent(components[0]);
        }

        /// <summary>
        /// The data file "Scene/&lt;name&gt;" under Resources (saved inactive), or null when there is none.
        /// </summary>
        private static GameObject Data(string name)
        {
            string root = Environment.GetEnvironmentVariable("LANERACERS_RESOURCES");
            string file = Path.Combine(string.IsNullOrEmpty(root) ? Path.Combine(AppContext.BaseDirectory, "Resources") : root, DataFolder + name + ".json");
            return File.Exists(file) ? Resources.Load<GameObject>(DataFolder + name) : null;
        }

        private static void Set(object target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, FieldFlags);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }

            throw new MissingFieldException(target.GetType().Name, field);
        }

        #endregion

        #region Placeholders

        /// <summary>
        /// Gives each serialized field of the game's behaviours under the root that is still empty what a scene load
        /// gives it: an empty array or list, a new [Serializable] object, and for a reference to a component or game
        /// object a blank placeholder child named after the field carrying its type, with a RectTransform under a UI object (for a prefab field: one under the
        /// inactive "Prefabs", a copy of the data file "Scene/&lt;type name&gt;" when there is one; an art asset: a blank one). Fields the code fills itself ([HideInInspector]) stay. Data
        /// assets (sheets, settings, enum items) stay null: they come from the data files.
        /// </summary>
        private static void Fill(GameObject root, int depth)
        {
            foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (behaviour.GetType().Assembly != typeof(Object).Assembly)
                {
                    FillFields(behaviour, behaviour.gameObject, depth);
                }
            }
        }

        private static void FillFields(object target, GameObject owner, int depth)
        {
            for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(FieldFlags))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(HideInInspector), false) || (field.Attributes & FieldAttributes.NotSerialized) != 0 || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }

                    Type fieldType = field.FieldType;
                    object value = field.GetValue(target);
                    if (typeof(Object).IsAssignableFrom(fieldType))
                    {
                        if (value as Object == null)
                        {
                            field.SetValue(target, Placeholder(field.Name, fieldType, owner, depth));
                        }
                    }
                    else if (fieldType.IsArray || (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>)))
                    {
                        if (value == null)
                        {
                            field.SetValue(target, fieldType.IsArray ? Array.CreateInstance(fieldType.GetElementType(), 0) : Activator.CreateInstance(fieldType));
                        }
                    }
                    else if (fieldType.IsClass && !fieldType.IsAbstract && fieldType.IsDefined(typeof(SerializableAttribute), false) &&
                        fieldType.Namespace != "System" && depth < MaxPlaceholderDepth)
                    {
                        if (value == null)
                        {
                            value = fieldType.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(fieldType) : RuntimeHelpers.GetUninitializedObject(fieldType);
                            field.SetValue(target, value);
                        }

                        FillFields(value, owner, depth + 1);
                    }
                }
            }
        }

        private static Object Placeholder(string name, Type type, GameObject owner, int depth)
        {
            if (type.IsAbstract || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return null;
            }

            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                bool prefab = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
                GameObject data = prefab ? Data(type.Name) : null;
                GameObject placeholder = data != null ? Object.Instantiate(data, prefabs) : Child(prefab ? prefabs : owner.transform, name);
                placeholder.name = name;
                placeholder.SetActive(true);
                if (owner.transform is RectTransform && !(placeholder.transform is RectTransform))
                {
                    placeholder.AddComponent<RectTransform>();
                }

                if (type == typeof(GameObject))
                {
                    return placeholder;
                }

                Component component = placeholder.GetComponent(type) ?? placeholder.AddComponent(type);
                if (depth < MaxPlaceholderDepth)
                {
                    Fill(placeholder, depth + 1);
                }

                return component;
            }

            try
            {
                Object asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            catch (MissingMethodException)
            {
                return null;
            }
        }

        #endregion

        #region Printing

        /// <summary>
        /// Prints each state the game state machine enters and each window shown or hidden.
        /// </summary>
        private void Watch()
        {
            GameStateMachine machine = StateMachine;
            MethodInfo getState = typeof(GameStateMachine).GetMethod("GetState");
            foreach (Type type in typeof(GameState).Assembly.GetTypes().Where(t => typeof(GameState).IsAssignableFrom(t) && t != typeof(GameState)))
            {
                string name = type.Name;
                ((GameState)getState.MakeGenericMethod(type).Invoke(machine, null)).OnEnterEvent += () => Debug.Log("[Game] state " + name);
            }

            WindowManager.OnShowWindowEvent += window => Debug.Log("[Game] window shown " + Name(window));
            WindowManager.OnHideWindowEvent += window => Debug.Log("[Game] window hidden " + Name(window));
        }

        private static string Name(IWindow window)
        {
            Window control = window as Window;
            return control == null ? "?" : control.name;
        }

        #endregion
    }
}
