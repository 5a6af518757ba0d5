using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.Snapshots.Camera;
using Pelsara.LaneRacers.Snapshots.Camera.Interaction;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Gameplay.Locations.Camera
{
    /// <summary>
    /// Represents the the CameraID enum
    /// </summary>
    public class CameraID : LocationID
    {
        private static CameraIDs values;
        private CameraPositionGroup cameraPositionGroup;

        /// <summary>
        /// Gets the enum collection.
        /// </summary>
        public static CameraIDs Values
        {
            get
            {
                if (values == null)
                {
                    // The collection is looked up once by its registry key and cached.
                    values = (CameraIDs)EnumRegistry.GetEnum("862718ac8ac2a8f4e872c15b703da174");
                }

                return values;
            }
        }

        /// <summary>
        /// Gets the snapshot camera position component
        /// </summary>
        public CameraPositionComponentBase CameraPosition
        {
            get { return Get<CameraPositionComponentBase>(); }
        }

        /// <summary>
        /// Gets the snapshot camera position group
        /// </summary>
        public CameraPositionGroup CameraPositionGroup
        {
            get
            {
                if (cameraPositionGroup == null)
                {
                    // The first non-null group found in the position component's parents is
                    // cached; a null result is looked up again on the next access.
                    cameraPositionGroup = CameraPosition.GetComponentInParent<CameraPositionGroup>();
                }

                return cameraPositionGroup;
            }
        }
    }
}
