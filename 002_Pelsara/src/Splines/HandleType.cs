/*
 * Spline handle modes: free, linear or mirrored.
 */
namespace Pelsara.Splines
{
	public enum HandleType
	{
		Free,
		Linear,
		Mirrored
	}
}
