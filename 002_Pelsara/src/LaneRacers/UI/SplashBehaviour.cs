/*
 * One splash item: it hides itself on Awake, and the splash controller shows it for Duration
 * seconds.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
	public class SplashBehaviour : MonoBehaviour {
		public float Duration;

		void Awake () {
			Deactivate();
		}

		public virtual void Activate () {
			gameObject.SetActive(true);
		}

		public virtual void Deactivate () {
			gameObject.SetActive(false);
		}
  }
}
