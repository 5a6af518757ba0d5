namespace Pelsara.Framework.Enums
{
	/// <summary>
	/// Helpers on enum assets.
	/// </summary>
	public static class EnumExtensions
	{
		/// <summary>
		/// Picks one item at random with UnityEngine.Random; throws on an empty enum.
		/// </summary>
		public static T Random<T>(this Enum<T> values) where T : EnumItem
		{
			return values[UnityEngine.Random.Range(0, values.Count)];
		}
	}
}
