using System;
using Pelsara.Framework.ResourceAssets;

namespace Pelsara.LaneRacers.Blocks
{
	/// <summary>
	/// Provices resource linking for blocks library.
	/// </summary>
	[Serializable]
	public class BlocksLibraryResource : ResourceAsset<BlocksLibrary>
	{
	}
}
