namespace Pelsara.Splines
{
	/// <summary>
	/// Helpers between biarc splines.
	/// </summary>
	public static class BiarcSplineUtility
	{
		/// <summary>
		/// Maps a distance on one spline to the matching distance on another that has the same segments
		/// (such as the next lane): the same fraction of the same arc, carried on past the ends at the
		/// end arcs' rate. Splines with different arc counts are matched by fraction of their lengths.
		/// </summary>
		public static float ProjectDistanceOnto(BiarcSpline from, BiarcSpline to, float distance)
		{
			if (from.ArcCount != to.ArcCount || from.ArcCount == 0)
			{
				return from.TotalLength > 0f ? distance / from.TotalLength * to.TotalLength : 0f;
			}

			int arc = from.ArcAt(distance);
			float length = from.ArcLength(arc);
			float fraction = length > 0f ? (distance - from.ArcDistance(arc)) / length : 0f;
			return to.ArcDistance(arc) + fraction * to.ArcLength(arc);
		}
	}
}
