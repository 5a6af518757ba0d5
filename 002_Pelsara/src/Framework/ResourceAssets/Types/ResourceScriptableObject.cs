/*
 * Typed resource reference for ScriptableObject assets, adding nothing to ResourceAsset.
 */
using System;
using UnityEngine;

namespace Pelsara.Framework.ResourceAssets.Types
{
	[Serializable]
	public class ResourceScriptableObject : ResourceAsset<ScriptableObject>
	{

	}
}
