/*
 * Billboard warning sprite that sits at a vehicle's driver every frame once a vehicle is set, and
 * always takes the gameplay camera's rotation. The camera is injected in Awake. SetVehicle caches
 * the driver transform, LateUpdate reads it, and SetAlpha lets callers fade the sprite.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Camera;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
	public class DriverHazardWarning : MonoBehaviour 
	{
		#region SerializeFields
		[SerializeField]
		private SpriteRenderer graphic;
		#endregion

		#region Dependencies
		[Inject]
		protected CameraController CameraController;
		#endregion

		#region Fields
		private Vehicle Vehicle;
        private Transform driverTransform;
		#endregion

		#region MonoBehaviour lifecycle
		private void Awake()
		{
			ServiceInjector.InjectInto (this);
		}
		#endregion

		#region Public Methods
		public void SetVehicle(Vehicle objVehicle)
		{
			Vehicle = objVehicle;
            // The driver transform is looked up once here and then read every frame by LateUpdate.
            driverTransform = Vehicle.VisualsController.GetTransform(VisualsTransformType.Driver);
		}

		public void SetAlpha(float alpha)
		{
			// Color is a struct, so it is copied, changed and assigned back. Changing
			// graphic.color.a directly would not compile.
			Color newColor = graphic.color;
			newColor.a = alpha;
			graphic.color = newColor;
		}

		/// <summary>
		/// LateUpdate runs after every Update, so the position matches where the driver ended up
		/// this frame.
		/// </summary>
		private void LateUpdate()
		{
			if (Vehicle != null)
			{
				transform.position = driverTransform.position;
			}
			// The rotation is copied even without a vehicle, so the sprite always faces the same
			// way as the camera.
			transform.rotation = CameraController.Camera.transform.rotation;
		}
		#endregion
	}
}
