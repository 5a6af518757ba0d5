/*
 * Easing curves in the sine, quad and exponential families, each in, out or in-out.
 */
namespace Pelsara.Framework.Utilities
{
	public enum Ease
	{
		//Sine
		InOutSine,
		InSine,
		OutSine,

		//Quad
		InOutQuad,
		InQuad,
		OutQuad,

		//Expo
		InOutExpo,
		InExpo,
		OutExpo
	}
}
