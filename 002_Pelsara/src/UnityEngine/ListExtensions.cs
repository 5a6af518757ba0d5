namespace UnityEngine
{
	using System.Collections.Generic;

	/// <summary>
	/// Extensions for lists and arrays.
	/// </summary>
	public static class ListExtensions
	{
		/// <summary>
		/// An element picked with UnityEngine.Random; throws on an empty list.
		/// </summary>
		public static T Random<T>(this IList<T> list)
		{
			return list[UnityEngine.Random.Range(0, list.Count)];
		}
	}
}
