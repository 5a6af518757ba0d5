/*
 * Typed resource reference for RuntimeAnimatorController assets, adding nothing else.
 */
using System;
using UnityEngine;

namespace Pelsara.Framework.ResourceAssets.Types
{
	[Serializable]
	public class ResourceRuntimeAnimatorController : ResourceAsset<RuntimeAnimatorController>
	{

	}
}
