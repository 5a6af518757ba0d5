/*
 * GameObject resource reference that clears SimplePool's pool for its cached prefab before the
 * base class releases the asset.
 */
using System;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.Framework.ResourceAssets.Types
{
	[Serializable]
	public class ResourcePooledGameObject : ResourceGameObject
	{
		protected override void OnUnload()
		{
			if (!IsLoaded)
				return;
			
			SimplePool.ClearPool((GameObject) cachedObject);

			base.OnUnload();
		}
	}
}
