/*
 * A loadable resource that also exposes a Unity Texture.
 */
using UnityEngine;

namespace Pelsara.Framework.ResourceAssets.Loading
{
	public interface ILoadableTexture : ILoadable
	{
		Texture Texture { get; }
	}
}
