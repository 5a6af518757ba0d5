/*
 * Spline point kinds: handle or point.
 */
namespace Pelsara.Splines
{
	public enum PointType
	{
		Handle,
		Point
	}
}
