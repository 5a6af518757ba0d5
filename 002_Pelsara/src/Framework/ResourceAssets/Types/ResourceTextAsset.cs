/*
 * Typed resource reference for TextAsset assets, adding nothing to ResourceAsset.
 */
using System;
using UnityEngine;

namespace Pelsara.Framework.ResourceAssets.Types
{
	[Serializable]
	public class ResourceTextAsset : ResourceAsset<TextAsset>
	{

	}
}
