/*
 * Culling modes for a block: none or occluding.
 */
namespace Pelsara.LaneRacers.Blocks
{
	public enum CullingType
	{
		None,
		Occluding
	}
}
