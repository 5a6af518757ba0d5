namespace UnityEngine
{
	using UnityEngine.UI;

	/// <summary>
	/// Extensions for UI graphics (Image, RawImage, Text and TextMesh Pro texts alike).
	/// </summary>
	public static class GraphicExtensions
	{
		/// <summary>
		/// Sets the alpha of the graphic's color, keeping its red, green and blue.
		/// </summary>
		public static void SetAlpha(this Graphic graphic, float alpha)
		{
			Color color = graphic.color;
			color.a = alpha;
			graphic.color = color;
		}
	}
}
