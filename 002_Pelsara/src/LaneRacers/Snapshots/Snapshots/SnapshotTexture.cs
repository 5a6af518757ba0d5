/*
 * A loadable texture made by rendering a game object from a snapshot camera location into a
 * RenderTexture. It is built either from a pooled prefab resource, which it lists as its single
 * loading dependency, or from a GameObject, which can be flagged as a prefab and instantiated for
 * the shot. Load renders into the texture, and Unload releases it and clears the field. IsLoaded
 * and Texture both read that same renderTexture field.
 */
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.ResourceAssets.Types;
using Pelsara.LaneRacers.Snapshots.Camera;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Snapshots
{
	public class SnapshotTexture : ILoadableTexture, ILoadableWithDependencies
	{
		[System.Serializable]
		public class GlowConfig
		{
			public Vector2 glowSize = new Vector2(0.02f,0.02f);
			public Color glowColor;
			public bool allowShadows;
		}

		private readonly GameObject gameObject;
		private readonly ResourcePooledGameObject prefabResource;
		private RenderTexture renderTexture;
		private readonly SnapshotCameraLocationID snapshotCameraLocationID;
		private readonly SnapshotSize size;
		private readonly bool gameObjectIsPrefab;
		private readonly ILoadable[] loadingDependencies;
		private GlowConfig glowConfig;

		public SnapshotTexture(ResourcePooledGameObject prefabResource, SnapshotCameraLocationID snapshotCameraLocationID, SnapshotSize size, GlowConfig glowConfig = null)
		{
			this.prefabResource = prefabResource;
			this.snapshotCameraLocationID = snapshotCameraLocationID;
			this.size = size;
			this.glowConfig = glowConfig;

			// Load calls prefabResource.Get(), so the prefab resource is exposed as the only
			// dependency.
			loadingDependencies = new ILoadable[] { prefabResource };
		}

		public SnapshotTexture(GameObject gameObject, SnapshotCameraLocationID snapshotCameraLocationID, SnapshotSize size, bool isPrefab = false, GlowConfig glowConfig = null)
		{
			gameObjectIsPrefab = isPrefab;
			this.gameObject = gameObject;
			this.snapshotCameraLocationID = snapshotCameraLocationID;
			this.size = size;
			this.glowConfig = glowConfig;

			// A GameObject passed in directly needs nothing loaded first, so the dependency array
			// is empty.
			loadingDependencies = new ILoadable[0];
		}

		void ILoadable.Load()
		{
			if (gameObject != null)
			{
				GameObject gameObjectLoadInstance = gameObject;

				// A prefab asset is instantiated so a scene instance is shot, and that instance is
				// destroyed right after the shot.
				if (gameObjectIsPrefab)
					gameObjectLoadInstance = GameObject.Instantiate(gameObject);

				// The current renderTexture goes in, which is null on the first load, and the
				// renderer's return value becomes the new texture.
				renderTexture = SnapshotSystem.Renderer.ShootGameObject(gameObjectLoadInstance, snapshotCameraLocationID, size, renderTexture, glowConfig);

				if (gameObjectIsPrefab)
					GameObject.Destroy(gameObjectLoadInstance);
			}
			else
			{
				renderTexture = SnapshotSystem.Renderer.ShootPrefab(prefabResource.Get(), snapshotCameraLocationID, size, renderTexture, glowConfig);
			}
		}

		void ILoadable.Unload()
		{
			if (renderTexture == null) //Already unloaded
				return;

			RenderTextures.SafeRelease(renderTexture);
			renderTexture = null;
		}

		bool ILoadable.IsLoaded
		{
			// Loaded state depends only on whether a render texture is held.
			get { return renderTexture != null; }
		}

		Texture ILoadableTexture.Texture
		{
			get { return renderTexture; }
		}

		public void GetLoadingDependencies(IList<ILoadable> dependencies)
		{
			dependencies.Add(prefabResource);
		}

		ILoadable[] ILoadableWithDependencies.LoadingDependencies
		{
			get { return loadingDependencies; }
		}

		public override string ToString()
		{
			if (gameObject != null)
				return "GUITexture from " + snapshotCameraLocationID.Name + " of " + gameObject.name;
			else
				return "GUITexture of " + snapshotCameraLocationID.Name + " of " + prefabResource;
		}
	}
}
