using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Pelsara.LaneRacers.Blocks
{
	/// <summary>
	/// Holds a content bound block.
	/// </summary>
	[System.Serializable]
	public class BlockContent
	{
		/// <summary>
		/// The core gameplay available instance.
		/// </summary>
		public Block gameplayBlock;
		/// <summary>
		/// The visuals bound to the core gameplay block.
		/// </summary>
		public GameObject contentBlock;
	}
}
