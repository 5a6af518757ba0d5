/*
 * Keeps the vehicle's list of VehicleEffect components and plays its landing and bump effects.
 * Setup collects the effects already under the vehicle, and AddTrailEffects appends the effects of
 * a swappable trail prefab after them. During a race it follows the height controller: leaving the
 * ground pushes the jump camera config. Landing pops that config, spawns a pooled land effect and
 * plays the land animation.
 */
namespace Pelsara.LaneRacers.Gameplay
{
	using Effects;
	using LaneRacers.Gameplay.Trail;
	using Pooling;
	using System.Collections.Generic;
	using UnityEngine;
	using Pelsara.LaneRacers.Events;
	using Pelsara.LaneRacers.Gameplay.Camera;


	/// <summary>
	/// Handles controlling the effects on the vehicle
	/// </summary>
	public class VehicleEffectsController : BaseVehicleController
	{
		private List<VehicleEffect> effects;
		/// <summary>
		/// This is the number of effects found in Setup; list entries from this index onward belong
		/// to the current trail object.
		/// </summary>
		private int staticEffectsCount;

		private TrailConfig currentTrailConfig;
		private GameObject currenTrailObject;
		private Vehicle vehicle;


		/// <inheritdoc />
		public override void Setup(Vehicle vehicle)
		{
			base.Setup(vehicle);
			effects = new List<VehicleEffect>();
			// The true argument includes effects on inactive children.
			VehicleEffect[] vehicleEffects = GetComponentsInChildren<VehicleEffect>(true);
			for (int i = 0; i < vehicleEffects.Length; i++)
			{
				effects.Add(vehicleEffects[i]);
				vehicleEffects[i].Setup(vehicle);
			}

			staticEffectsCount = effects.Count;
			this.vehicle = vehicle;
		}

		public override void OnRaceStart()
		{
			base.OnRaceStart();

			vehicle.HeightController.OnGroundStateChanged += OnGroundStateChanged;
		}

		private void OnGroundStateChanged(TrackHeightController trackHeightController)
		{
			if(!trackHeightController.IsGrounded)
			{
				Vehicle.Dispatcher.Dispatch(this, new CameraOperatorAddToStackEvent(CameraConfig.JumpCameraConfig));
				return;
			}

			OnVehicleLanded(trackHeightController);
		}

		private void OnVehicleLanded(TrackHeightController trackHeightController)
		{
			Vehicle.Dispatcher.Dispatch(this, new CameraOperatorRemoveFromStackEvent(CameraConfig.JumpCameraConfig));

			EffectController effect = SimplePool.SpawnType<EffectPoolType>(EffectPoolType.LandEffect).GetComponent<EffectController>();
			vehicle.AnimationController.PlayLand(trackHeightController.PeakHeightOffset - trackHeightController.GroundHeight);

			// The player's land effect is played on the body renderer's object, while other
			// vehicles get it placed at the body's position and facing.
			if (vehicle.IsPlayer())
			{
				effect.Play(vehicle.VisualsController.GetBodyRenderer().gameObject);
			}
			else
			{
				Transform renderer = vehicle.VisualsController.GetBodyRenderer().gameObject.transform;
				effect.Place(renderer.position, renderer.forward);
			}
		}

		public void AddTrailEffects(TrailConfig trailConfig)
		{
			if(currentTrailConfig == trailConfig)
			{
				return;
			}

			if(currenTrailObject != null)
			{
				// Drops only the old trail's entries: with 5 static effects and a 3-effect trail,
				// indices 5 to 7 are removed before the old object is destroyed.
				effects.RemoveRange(staticEffectsCount, effects.Count - staticEffectsCount);
				Object.Destroy(currenTrailObject);
			}

			currentTrailConfig = trailConfig;
			currenTrailObject = Object.Instantiate(trailConfig.Prefab, transform);
			effects.AddRange(currenTrailObject.GetComponentsInChildren<VehicleEffect>());

			// Only the newly added trail effects are set up here; the static ones were set up in
			// Setup.
			for (int i = staticEffectsCount; i < effects.Count; i++)
			{
				effects[i].Setup(Vehicle);
			}
		}

		/// <summary>
		/// Try get specific effect
		/// </summary>
		public T GetEffect<T>() where T : VehicleEffect
		{
			// Returns the first match in list order, static effects before trail effects, or null
			// when nothing matches.
			for (int i = 0; i < effects.Count; i++)
			{
				if (effects[i] is T)
				{
					return (T)effects[i];
				}
			}

			return null;
		}

		public void PlayRightBumpEffect()
		{
			// A BumpEffect must be among the effects, since GetEffect returns null otherwise.
			BumpEffect effect = GetEffect<BumpEffect>();
			effect.PlayRightBumpEffect();
		}

		public void PlayLeftBumpEffect()
		{
			BumpEffect effect = GetEffect<BumpEffect>();
			effect.PlayLeftBumpEffect();
		}

		/// <summary>
		/// Preview the effects on the vehicle
		/// </summary>
		public void PreviewEffects()
		{
			for (int i = 0; i < effects.Count; i++)
			{
				IEffectPreview preview = effects[i] as IEffectPreview;

				if (preview != null)
				{
					preview.Preview();
				}
			}
		}


		/// <summary>
		/// Stops all the effects playing on the vehicle
		/// </summary>
		public void StopAllEffects()
		{
			for (int i = 0; i < effects.Count; i++)
			{
				effects[i].Deactivate(false);
			}
		}

		/// <inheritdoc />
		public override void OnReset()
		{
			base.OnReset();

			// Undoes the subscription made in OnRaceStart, so a later race start does not add a
			// second handler.
			vehicle.HeightController.OnGroundStateChanged -= OnGroundStateChanged;
		}
	}
}
