/*
 * Sprite resource reference that, on unload, also releases the texture behind the sprite before
 * the base class releases the sprite itself.
 */
using System;
using Pelsara.Framework.ResourceAssets;
using UnityEngine;

namespace Pelsara.Framework.ResourceAssets.Types
{
	[Serializable]
	public class ResourceSprite : ResourceAsset<Sprite>
	{
		public ResourceSprite(string guid) : base(guid) {}

		protected override void OnUnload()
		{
			var sprite = cachedObject as Sprite;
			
			if (sprite != null) 
			{
				Resources.UnloadAsset (sprite.texture);
			}

			base.OnUnload();
		}
	}
}
