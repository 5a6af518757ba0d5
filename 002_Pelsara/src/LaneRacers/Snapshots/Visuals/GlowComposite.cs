using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Visuals
{
	/// <summary>
	/// Lays the <see cref="GlowController"/> pass over the camera's image; headless only its enabled
	/// state is kept.
	/// </summary>
	public class GlowComposite : MonoBehaviour
	{
	}
}
