/*
 * Loads the texture through Loader when needed, then returns it in one call.
 */
using UnityEngine;

namespace Pelsara.Framework.ResourceAssets.Loading
{
	public static class LoadableTextureExtensions
	{
		public static Texture GetTextureInstantly(this ILoadableTexture loadable)
		{
			loadable.LoadInstantly();
			return loadable.Texture;
		}
	}
}
