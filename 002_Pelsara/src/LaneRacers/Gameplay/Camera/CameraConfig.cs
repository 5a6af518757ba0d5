/*
 * Gives typed, cached access to a fixed set of camera configuration items and holds the settings
 * each item carries. Every static getter first resolves the shared Values collection from the enum
 * registry. It then fetches one item by its fixed key, casts it to CameraConfig or to the
 * FollowCameraConfig subtype, and keeps it in a static field for later calls. Each item stores
 * serialized view data: a camera type, position and look-at offsets, a transition duration and
 * ease, and a field of view. InstatiateCameraOperator turns that camera type into a live operator
 * that is initialized with the item itself.
 */
using Pelsara.Framework.Enums;
using Pelsara.Framework.Utilities;
using UnityEngine;
using UnityEngine.Serialization;

namespace Pelsara.LaneRacers.Gameplay.Camera
{
    /// <summary>
    /// Represents a CameraConfig enum
    /// </summary>
    public class CameraConfig : EnumItem
    {
        /// <summary>
        /// Static caches shared by all instances. Each stays null until its getter succeeds once,
        /// so an unresolved item is looked up again on the next access instead of being stored as
        /// missing.
        /// </summary>
        private static CameraConfigs values;
        private static CameraConfig vehicleSelectCameraConfig;
        private static CameraConfig characterCameraConfig;
        private static FollowCameraConfig countDownCameraConfig;
        private static FollowCameraConfig racingCameraConfig;
        private static FollowCameraConfig secondaryBoostCameraConfig;
        private static FollowCameraConfig nitroBoostCameraConfig;
        private static FollowCameraConfig breakCameraConfig;
        private static FollowCameraConfig jumpCameraConfig;
        private static FollowCameraConfig crashCameraConfig;
        private static CameraConfig cinematicCameraConfig;
        private static CameraConfig sanFranCinemaMidCameraConfig;
        private static FollowCameraConfig sanFranCinemaEndCameraConfig;
        private static FollowCameraConfig racingYDepthDisabledCameraConfig;

        /// <summary>
        /// Gets the enum collection.
        /// </summary>
        public static CameraConfigs Values
        {
            get
            {
                // The registry is queried only while the cache is null, so a failed lookup is
                // repeated on every access until it returns a collection.
                if (values == null)
                {
                    // The explicit cast throws InvalidCastException if the registry returns a
                    // collection of another type under this key; a null result passes through and
                    // is not cached.
                    values = (CameraConfigs)EnumRegistry.GetEnum("0c3f6db966bfa894983700d3020661cd");
                }

                return values;
            }
        }

        /// <summary>
        /// Gets vehicle select camera configuration
        /// </summary>
        public static CameraConfig VehicleSelectCameraConfig
        {
            get
            {
                // Checking Values first keeps GetEnumItem from being called on a missing
                // collection. For example, an access before the registry holds the collection
                // returns null, and a later access resolves the item and caches it.
                if (vehicleSelectCameraConfig == null && Values != null)
                {
                    // Every getter below follows this same pattern and differs only in the key,
                    // the cache field and the target type of the cast.
                    vehicleSelectCameraConfig = (CameraConfig)Values.GetEnumItem("81bf8ba9bbeaea2489cfea82c039f29b");
                }

                return vehicleSelectCameraConfig;
            }
        }

        /// <summary>
        /// Gets character select camera configuration
        /// </summary>
        public static CameraConfig CharacterCameraConfig
        {
            get
            {
                if (characterCameraConfig == null && Values != null)
                {
                    characterCameraConfig = (CameraConfig)Values.GetEnumItem("c96b94072ba62804b8ae2f0116b07742");
                }

                return characterCameraConfig;
            }
        }

        /// <summary>
        /// Gets count down camera configuration
        /// </summary>
        public static FollowCameraConfig CountDownCameraConfig
        {
            get
            {
                if (countDownCameraConfig == null && Values != null)
                {
                    // This getter and the other FollowCameraConfig getters cast explicitly to the
                    // subtype. If the item under the key is a plain CameraConfig, the first access
                    // throws instead of returning null.
                    countDownCameraConfig = (FollowCameraConfig)Values.GetEnumItem("8ede6997cf38f444aa78e6a4e74f8ea3");
                }

                return countDownCameraConfig;
            }
        }

        /// <summary>
        /// Gets racing camera configuration
        /// </summary>
        public static FollowCameraConfig RacingCameraConfig
        {
            get
            {
                if (racingCameraConfig == null && Values != null)
                {
                    racingCameraConfig = (FollowCameraConfig)Values.GetEnumItem("55c2525ab9c3a77429b14172dd338609");
                }

                return racingCameraConfig;
            }
        }

        /// <summary>
        /// Gets secondary boost camera configuration.
        /// </summary>
        public static FollowCameraConfig SecondaryBoostCameraConfig
        {
            get
            {
                if (secondaryBoostCameraConfig == null && Values != null)
                {
                    secondaryBoostCameraConfig = (FollowCameraConfig)Values.GetEnumItem("bd774dca2f85f7d40bc92ac93bc3cc0b");
                }

                return secondaryBoostCameraConfig;
            }
        }

        /// <summary>
        /// Gets nitro boost camera configuration
        /// </summary>
        public static FollowCameraConfig NitroBoostCameraConfig
        {
            get
            {
                if (nitroBoostCameraConfig == null && Values != null)
                {
                    nitroBoostCameraConfig = (FollowCameraConfig)Values.GetEnumItem("4aeb46309c015c6499414b605efd5775");
                }

                return nitroBoostCameraConfig;
            }
        }

        /// <summary>
        /// Gets break camera configuration
        /// </summary>
        public static FollowCameraConfig BreakCameraConfig
        {
            get
            {
                if (breakCameraConfig == null && Values != null)
                {
                    breakCameraConfig = (FollowCameraConfig)Values.GetEnumItem("9023de2e66d374f4498ef288e9bdc1ea");
                }

                return breakCameraConfig;
            }
        }

        /// <summary>
        /// Gets jump camera configuration
        /// </summary>
        public static FollowCameraConfig JumpCameraConfig
        {
            get
            {
                if (jumpCameraConfig == null && Values != null)
                {
                    jumpCameraConfig = (FollowCameraConfig)Values.GetEnumItem("7188936badfe5fe4a8f537ef4e6eb28e");
                }

                return jumpCameraConfig;
            }
        }

        /// <summary>
        /// Gets crash camera configuration.
        /// </summary>
        public static FollowCameraConfig CrashCameraConfig
        {
            get
            {
                if (crashCameraConfig == null && Values != null)
                {
                    crashCameraConfig = (FollowCameraConfig)Values.GetEnumItem("20744a4c02630d242880bfb609c6f631");
                }

                return crashCameraConfig;
            }
        }

        /// <summary>
        /// Gets cinematic camera configuration.
        /// </summary>
        public static CameraConfig CinematicCameraConfig
        {
            get
            {
                if (cinematicCameraConfig == null && Values != null)
                {
                    cinematicCameraConfig = (CameraConfig)Values.GetEnumItem("4b7539824f430c64f88e79ba83c9b83b");
                }

                return cinematicCameraConfig;
            }
        }

        /// <summary>
        /// Gets San Fran Cinema Mid Camera settings
        /// </summary>
        public static CameraConfig SanFranCinemaMidCameraConfig
        {
            get
            {
                if (sanFranCinemaMidCameraConfig == null && Values != null)
                {
                    sanFranCinemaMidCameraConfig = (CameraConfig)Values.GetEnumItem("0b197a99d5d724b3e89a8de7fccd4d29");
                }

                return sanFranCinemaMidCameraConfig;
            }
        }

        /// <summary>
        /// Gets San Fran Cinema End Camera settings
        /// </summary>
        public static FollowCameraConfig SanFranCinemaEndCameraConfig
        {
            get
            {
                if (sanFranCinemaEndCameraConfig == null && Values != null)
                {
                    // This item is read as a FollowCameraConfig, while the mid configuration above
                    // is read as a plain CameraConfig, so the two can carry different settings.
                    sanFranCinemaEndCameraConfig = (FollowCameraConfig)Values.GetEnumItem("6a6397db5948b4e55b4c4159f5d06a17");
                }

                return sanFranCinemaEndCameraConfig;
            }
        }

        /// <summary>
        /// Gets YDepth Disabled Camera settings
        /// </summary>
        public static FollowCameraConfig RacingYDepthDisabledCameraConfig
        {
            get
            {
                if (racingYDepthDisabledCameraConfig == null && Values != null)
                {
                    racingYDepthDisabledCameraConfig = (FollowCameraConfig)Values.GetEnumItem("05614f2c8155148a1b817bb1e877622c");
                }

                return racingYDepthDisabledCameraConfig;
            }
        }

        /// <summary>
        /// Selects which operator class InstatiateCameraOperator creates for this configuration.
        /// </summary>
        [SerializeField]
        private CameraType cameraType;

        /// <summary>
        /// Gets order from EnumItem
        /// </summary>
        public int Order
        {
            // Returns the order value inherited from the base enum item, so sorting by Order uses
            // the same ranking the enum collection keeps.
            get { return order; }
        }

        /// <summary>
        /// Offset of the camera position relative to what it follows; it keeps its serialized value
        /// and has a zero default.
        /// </summary>
        [Header("Position")]
        [SerializeField]
        private Vector3 positionOffset;

        /// <summary>
        /// Gets position offset from vehicle
        /// </summary>
        public Vector3 PositionOffset
        {
            get
            {
                return positionOffset;
            }
        }

        /// <summary>
        /// Offset of the look-at point relative to the target, kept separate from the position
        /// offset so the camera can aim above or ahead of what it follows.
        /// </summary>
        [SerializeField]
        private Vector3 targetOffset;

        /// <summary>
        /// Gets target offset (look at point) from target
        /// </summary>
        public Vector3 TargetOffset
        {
            get
            {
                return targetOffset;
            }
        }

        /// <summary>
        /// Length of the blend into this configuration, 0.35 unless set in the inspector.
        /// </summary>
        [Header("Transition")]
        [SerializeField]
        private float lerpTime = 0.35f;

        /// <summary>
        /// Gets lerp time between cameras
        /// </summary>
        public float LerpTime
        {
            get { return lerpTime; }
        }

        /// <summary>
        /// Ease curve applied over LerpTime; OutSine unless set in the inspector.
        /// </summary>
        [SerializeField]
        Ease ease = Ease.OutSine;

        /// <summary>
        /// Gets camera lerp ease
        /// </summary>
        public Ease Ease
        {
            get { return ease; }
        }

        /// <summary>
        /// Unlike the transition settings, this has no explicit default, so it reads as zero unless
        /// it is set in the inspector.
        /// </summary>
        [Header("View")]
        [SerializeField]
        private float fieldOfView;

        /// <summary>
        /// Gets camera field of view
        /// </summary>
        public float FieldOfView
        {
            get { return fieldOfView; }
        }

        /// <summary>
        /// Instatiates a camera operator based on this.CameraType
        /// </summary>
        /// <param name="controller">camera controller refrence</param>
        /// <returns>camera operator</returns>
        public BaseCameraOperator InstatiateCameraOperator(CameraController controller)
        {
            // Builds an operator instance from the stored camera type. The explicit cast throws if
            // that type is not a BaseCameraOperator.
            var cameraOperator = (BaseCameraOperator)cameraType.CreateInstanceFromType();
            // Hands the operator both the controller and this configuration, so each call gives a
            // new operator bound to these settings rather than a shared one.
            cameraOperator.Initialize(controller, this);
            return cameraOperator;
        }
    }
}
