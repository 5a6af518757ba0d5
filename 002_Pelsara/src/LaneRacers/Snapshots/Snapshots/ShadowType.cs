/*
 * Shadow modes for snapshots: none, rendered or blob.
 */
using System;

namespace Pelsara.LaneRacers.Snapshots.Snapshots {
	[Serializable]
	public enum ShadowType
	{
		None,
		Rendered,
		Blob
	}
}
