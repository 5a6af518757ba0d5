/*
 * Maps each source GameObject to its rendered snapshot texture and an optional callback, so images
 * can share one texture per object. TryFetch returns the stored texture or null. Store replaces an
 * entry, first unloading the old texture and running its callback. ClearAndDispose unloads every
 * stored texture and empties the map.
 */
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.LaneRacers.Snapshots.Snapshots;
using Pelsara.LaneRacers.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Widgets
{
	public class SnapshotFixedCache
	{
		private Dictionary<GameObject, Pair<ILoadableTexture, Action>> cache = new Dictionary<GameObject, Pair<ILoadableTexture, Action>>();

		public ILoadableTexture TryFetch(GameObject sourceObjectToRender)
		{
			if (cache.ContainsKey(sourceObjectToRender))
			{
				return cache[sourceObjectToRender].First;
			}

			return null;
		}

		public void Store(GameObject sourceObjectToRender, ILoadableTexture loadableTexture, Action cacheBreak = null)
		{
			if (cache.ContainsKey(sourceObjectToRender) == true)
			{
				Debug.LogError("Likely memory leak detected. Cache storing object with existing key.");
				Debug.LogError("The previous value for the key is being automatically cleaned up.");

				var storedCache = cache[sourceObjectToRender];
				var previousCallback = storedCache.Second;

				// The old texture is unloaded and its callback run before the entry is
				// overwritten, because the old pair is unreachable afterwards.
				storedCache.First.UnloadInstantly();

				if (previousCallback != null)
					previousCallback();
			}

			cache[sourceObjectToRender] = new Pair<ILoadableTexture, Action>(loadableTexture, cacheBreak);
		}

		public void ClearAndDispose()
		{
			// The stored callbacks are not run here; only Store runs them.
			foreach (var cacheStoreKey in cache)
			{
				Pair<ILoadableTexture, Action> cacheStoreValue = cacheStoreKey.Value;

				if (cacheStoreValue != null)
				{
					cacheStoreValue.First.UnloadInstantly();
				}
			}

			cache.Clear();
		}
	}
}
