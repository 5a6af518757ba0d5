/*
 * Typed resource reference for AudioClip assets, adding nothing to ResourceAsset.
 */
using System;
using UnityEngine;

namespace Pelsara.Framework.ResourceAssets.Types
{
	[Serializable]
	public class ResourceAudioClip : ResourceAsset<AudioClip>
	{

	}
}
