using UnityEngine;

namespace Pelsara.Framework.Utilities
{
	/// <summary>
	/// Evaluates the easing curves named by Ease. Every curve maps 0 to 0 and 1 to 1; the Out form
	/// is the In curve mirrored, and InOut runs the In curve over the first half and the Out curve
	/// over the second.
	/// </summary>
	public static class EaseUtil
	{
		/// <summary>
		/// The time is clamped to 0..1 first, so a lerp that runs past its duration stays at 1.
		/// </summary>
		public static float Evaluate(Ease ease, float time)
		{
			time = Mathf.Clamp01(time);
			switch (ease)
			{
				case Ease.InOutSine: return InOut(InSine, time);
				case Ease.InSine: return InSine(time);
				case Ease.OutSine: return Out(InSine, time);
				case Ease.InOutQuad: return InOut(InQuad, time);
				case Ease.InQuad: return InQuad(time);
				case Ease.OutQuad: return Out(InQuad, time);
				case Ease.InOutExpo: return InOut(InExpo, time);
				case Ease.InExpo: return InExpo(time);
				case Ease.OutExpo: return Out(InExpo, time);
				default: return time;
			}
		}

		/// <summary>
		/// Starts slowly and speeds up along a quarter cosine: 0.5 gives about 0.29.
		/// </summary>
		public static float InSine(float time)
		{
			return 1f - Mathf.Cos(time * Mathf.PI / 2f);
		}

		private static float InQuad(float time)
		{
			return time * time;
		}

		private static float InExpo(float time)
		{
			return time <= 0f ? 0f : Mathf.Pow(2f, 10f * time - 10f);
		}

		private static float Out(System.Func<float, float> easeIn, float time)
		{
			return 1f - easeIn(1f - time);
		}

		private static float InOut(System.Func<float, float> easeIn, float time)
		{
			return time < 0.5f ? easeIn(time * 2f) / 2f : 1f - easeIn(2f - time * 2f) / 2f;
		}
	}
}
