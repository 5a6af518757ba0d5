using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Visuals
{
	/// <summary>
	/// Marks an object for the <see cref="GlowController"/> pass, in a colour of its own.
	/// </summary>
	public class GlowObjectCmd : MonoBehaviour
	{
		private Color glowColor;

		public bool GlowEnabled { get; set; }

		/// <summary>
		/// Glows in this colour whatever the object's materials say.
		/// </summary>
		public void ForceColor(Color color)
		{
			glowColor = color;
		}
	}
}
