/*
 * Extends LocationID with two named snapshot camera locations, Default and CupRewardPreview,
 * looked up lazily in the SnapshotCameraLocationIDs table from EnumRegistry and cached in static
 * fields.
 */
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.Snapshots.Gameplay.Locations;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Camera
{
	public class SnapshotCameraLocationID : LocationID
	{
		private static SnapshotCameraLocationIDs values;
		private static SnapshotCameraLocationID _default;
		private static SnapshotCameraLocationID cupRewardPreview;

		public static SnapshotCameraLocationIDs Values
		{
			get
			{
				if (values == null)
				{
					values = (SnapshotCameraLocationIDs)EnumRegistry
					   .GetEnum("2b22c697f3b26504aa72bb5845cf728d");
				}

				return values;
			}
		}

		public static SnapshotCameraLocationID Default
		{
			get
			{
				// The item under this key must be a SnapshotCameraLocationID, not just any
				// LocationID, or the cast throws; a missing entry returns null and is looked up
				// again on the next read.
				if (_default == null && Values != null)
				{
					_default = (SnapshotCameraLocationID)Values.GetEnumItem("66b368f6e4596144d95718bd701325da");
				}

				return _default;
			}
		}

		public static SnapshotCameraLocationID CupRewardPreview
		{
			get
			{
				if (cupRewardPreview == null && Values != null)
				{
					cupRewardPreview = (SnapshotCameraLocationID)Values.GetEnumItem("ce0ff23e090fe45aa9dca7e91187d436");
				}

				return cupRewardPreview;
			}
		}
	}
}
