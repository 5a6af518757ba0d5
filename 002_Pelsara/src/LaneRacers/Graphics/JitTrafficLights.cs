using Pelsara.LaneRacers.Gameplay;
using UnityEngine;

namespace Pelsara.LaneRacers.Graphics {
	[RequireComponent(typeof(VehicleTrackCollider))]
	public class JitTrafficLights : MonoBehaviour {
		[SerializeField] private TrafficLight[] lightsOnPath;
		[SerializeField] private TrafficLight[] lightsOffPath;

		private VehicleTrackCollider trackCollider;

		private void Awake() {
			trackCollider = GetComponent<VehicleTrackCollider>();
		}

		/// <summary>
		/// Each enable resets the lights to red and starts listening for the next vehicle again.
		/// </summary>
		private void OnEnable() {
			SetState(TrafficLightState.Red);
			trackCollider.OnVehicleEnterCallback += OnVehicleEnter;
		}

		private void OnDisable() {
			if (trackCollider != null) {
				trackCollider.OnVehicleEnterCallback -= OnVehicleEnter;
			}
		}

		private void OnVehicleEnter(Vehicle vehicle) {
			SetState(TrafficLightState.Green);
			// Only the first vehicle switches the lights. Later entries go unheard until the
			// component is re-enabled.
			trackCollider.OnVehicleEnterCallback -= OnVehicleEnter;
		}

		/// <summary>
		/// Sets a new state on the lights.
		/// </summary>
		private void SetState(TrafficLightState state) {

			// The lights that we are "on the path" of should use the state.
			for (int i = 0; i < lightsOnPath.Length; i++) {
				lightsOnPath[i].SetState(state);
			}

			// The lights that we are not dependant on should use the inverse state.
			for (int i = 0; i < lightsOffPath.Length; i++) {
				// This mirrors the state value around 1: value 0 becomes 2, value 2 becomes 0, and
				// 1 stays 1.
				lightsOffPath[i].SetState((TrafficLightState) (2 - (int) state));
			}
		}
		
	}

}
