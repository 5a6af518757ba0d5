/*
 * Turns its transform about the negative z axis each frame by degreesPerSecond scaled by the frame
 * time.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
	public class RotateTransform : MonoBehaviour
	{
		[SerializeField] private float degreesPerSecond;

		void Update()
		{
			transform.Rotate(Vector3.back * (degreesPerSecond * Time.deltaTime));
		}
	}
}
