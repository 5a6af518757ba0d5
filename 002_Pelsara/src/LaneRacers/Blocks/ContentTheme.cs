/*
 * Themes for track content. None and CaliforniaCity share the value 0, so they compare equal.
 */
namespace Pelsara.LaneRacers.Blocks
{
	public enum ContentTheme
	{
		None = 0000,
		CaliforniaCity = 0000,
		CaliforniaForest = 0001
	}
}
