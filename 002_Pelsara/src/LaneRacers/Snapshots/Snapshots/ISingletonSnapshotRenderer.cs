/*
 * Snapshot renderer contract. It shoots a game object or prefab from a camera location at a given
 * size, optionally into a supplied texture with a glow config, and returns a RenderTexture. It
 * also streams prefabs fullscreen and closes streams.
 */
using Pelsara.LaneRacers.Snapshots.Camera;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Snapshots
{
	public interface ISingletonSnapshotRenderer
	{
		RenderTexture ShootGameObject(GameObject gameObject, SnapshotCameraLocationID cameraLocationID, SnapshotSize size, RenderTexture targetTexture = null, SnapshotTexture.GlowConfig glowConfig = null);

		RenderTexture ShootPrefab(GameObject targetPrefab, SnapshotCameraLocationID targetCameraLocationId, SnapshotSize size, RenderTexture targetTexture = null, SnapshotTexture.GlowConfig glowConfig = null);
		void StreamPrefabFullscreen(GameObject prefab, SnapshotCameraLocationID cameraLocationID);

		void CloseStream();

		bool IsStreaming { get; }
	}
}
