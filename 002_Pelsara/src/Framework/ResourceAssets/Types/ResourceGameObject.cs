/*
 * Typed resource reference for GameObject assets, adding nothing to ResourceAsset.
 */
using System;
using UnityEngine;

namespace Pelsara.Framework.ResourceAssets.Types
{
	[Serializable]
	public class ResourceGameObject : ResourceAsset<GameObject>
	{

	}
}
