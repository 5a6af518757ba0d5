/*
 * Wraps an existing Texture so it can be used where an ILoadableTexture is expected. It always
 * reports loaded and its Load and Unload do nothing, so LoadBatch only records it as already
 * loaded and Loader.Load returns at once.
 */
using UnityEngine;

namespace Pelsara.Framework.ResourceAssets.Loading
{
	public class PreloadedTexture : ILoadableTexture
	{
		private readonly Texture texture;

		public PreloadedTexture(Texture texture)
		{
			this.texture = texture;
		}

		#region ILoadable implementation

		void ILoadable.Load()
		{
		}

		void ILoadable.Unload()
		{
		}

		bool ILoadable.IsLoaded
		{
			get { return true; }
		}

		#endregion

		#region ILoadableTexture implementation

		Texture ILoadableTexture.Texture
		{
			get { return texture; }
		}

		#endregion

		public override string ToString()
		{
			return "StaticTexture: " + texture.name;
		}
	}
}
