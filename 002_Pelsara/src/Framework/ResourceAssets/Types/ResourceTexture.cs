/*
 * Typed resource reference for Texture assets, adding nothing to ResourceAsset.
 */
using System;
using UnityEngine;

namespace Pelsara.Framework.ResourceAssets.Types
{
	[Serializable]
	public class ResourceTexture : ResourceAsset<Texture>
	{

	}
}
