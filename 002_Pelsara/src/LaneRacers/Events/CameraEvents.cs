/*
 * Plain message classes for the camera: two carry a CameraConfig to push onto or pull from a
 * camera operator's stack, one carries shake settings, and one is an empty signal.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Events
{
	public class CameraOperatorAddToStackEvent
	{
		public Gameplay.Camera.CameraConfig CameraConfig;

		public CameraOperatorAddToStackEvent( Gameplay.Camera.CameraConfig cameraConfig )
        {
            CameraConfig = cameraConfig;
        }
	}

	public class CameraOperatorRemoveFromStackEvent
    {
        public Gameplay.Camera.CameraConfig CameraConfig;

        public CameraOperatorRemoveFromStackEvent( Gameplay.Camera.CameraConfig cameraConfig )
        {
            CameraConfig = cameraConfig;
        }
    }

    public class CameraShakeEvent
    {
		public float Magnitude;
		public float Duration;
        public float Speed;

		/// <summary>
		/// The argument order is magnitude, speed, duration, which differs from the field order
		/// above.
		/// </summary>
		public CameraShakeEvent( float magnitude, float speed, float duration )
		{
            Magnitude = magnitude;
			Duration = duration;
            Speed = speed;
		}
    }

    public class CameraUpdateEvent
    {
    }
}
