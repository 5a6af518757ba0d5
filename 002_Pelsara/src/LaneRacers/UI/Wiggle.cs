/*
 * Rocks the object around its z axis in endless bursts. Each burst picks a random duration, angle,
 * swing count and pause, then swings between +angle and -angle. It returns to zero rotation,
 * waits, and then builds the next burst from its own final callback.
 */
using UnityEngine;
using DG.Tweening;

namespace Pelsara.LaneRacers.UI
{
	public class Wiggle : MonoBehaviour
	{
		[Header("Delay between Wiggles")]
		[SerializeField] private float delayBetweenWigglesMin = 5;
		[SerializeField] private float delayBetweenWigglesMax = 10;
		
		[Header("Duration")]
		[SerializeField] private float durationMin = 0.075f;
		[SerializeField] private float durationMax = 0.125f;
		
		[Header("Intensity")]
		[SerializeField] private float intensityMin = 5f;
		[SerializeField] private float intensityMax = 20;
		
		[Header("Wiggles per Wiggle")]
		[SerializeField] private int wigglesMin = 3;
		[SerializeField] private int wigglesMax = 5;
		
		private void Start()
		{
			DoWiggle();
		}

		private void DoWiggle()
		{
			float duration = Random.Range(durationMin, durationMax);
			float intensity = Random.Range(intensityMin, intensityMax);
			float delayBetweenWiggles = Random.Range(delayBetweenWigglesMin, delayBetweenWigglesMax);
			// The integer Random.Range excludes its maximum, so the defaults 3 and 5 give 3 or 4
			// swings.
			int wiggles = Random.Range(wigglesMin, wigglesMax);

			Vector3 firstRotation = new Vector3(0, 0, intensity);
			Vector3 secondRotation = new Vector3(0, 0, -intensity);
			
			// Each swing is two rotations of the random duration, so with 4 swings of 0.1 s plus
			// the return, a burst lasts 0.9 s before the pause.
			Sequence mySequence = DOTween.Sequence();

			for (int i = 0; i < wiggles; i++)
			{
				mySequence
					.Append(transform.DORotate(firstRotation, duration))
					.Append(transform.DORotate(secondRotation, duration));
			}
			
			// The closing callback calls DoWiggle again, so the bursts repeat with fresh random
			// values for as long as the sequence runs.
			mySequence
				.Append(transform.DORotate(Vector3.zero, duration))
				.AppendInterval(delayBetweenWiggles)
				.AppendCallback(DoWiggle);
		}
	}
}
