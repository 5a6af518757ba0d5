/*
 * Value kinds that a material property can hold.
 */
namespace Pelsara.LaneRacers.Graphics
{
	public enum MaterialPropertyType
	{
		None,
		Color,
		Float,
		Texture2D,
		Texture
	}
}
