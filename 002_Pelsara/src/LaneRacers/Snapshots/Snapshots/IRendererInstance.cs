/*
 * Contract for streaming a prefab into a render texture at a camera location and size, for closing
 * the stream, and for checking whether it is streaming.
 */
using Pelsara.LaneRacers.Snapshots.Camera;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Snapshots
{
	public interface IRendererInstance
	{
		void StreamPrefab(GameObject targetPrefab, SnapshotCameraLocationID targetCameraLocationId, SnapshotSize size, RenderTexture renderTexture);
		
		void CloseStream();

		bool IsStreaming { get; }
	}
}
