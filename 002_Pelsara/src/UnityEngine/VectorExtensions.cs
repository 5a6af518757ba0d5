namespace UnityEngine
{
	/// <summary>
	/// Extensions for vectors.
	/// </summary>
	public static class VectorExtensions
	{
		/// <summary>
		/// True when each of x, y and z differs by no more than the tolerance.
		/// </summary>
		public static bool Approximately(this Vector3 a, Vector3 b, float tolerance)
		{
			return Mathf.Abs(a.x - b.x) <= tolerance && Mathf.Abs(a.y - b.y) <= tolerance && Mathf.Abs(a.z - b.z) <= tolerance;
		}
	}
}
