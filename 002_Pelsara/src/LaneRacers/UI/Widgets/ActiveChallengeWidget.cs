/*
 * Shows the player's active cup challenge as a description, a position slider and a "current /
 * max" label. Setup reads the challenge and jumps the bar to its progress. SetValue and AddValue
 * tween from the last shown value. Show and Hide scale the whole widget in and out, and Show
 * re-runs Setup so the data is fresh each time.
 */
using DG.Tweening;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;
using TMPro;
using Pelsara.LaneRacers.Metagame.Cups;

namespace Pelsara.LaneRacers.UI.Widgets
{
	public class ActiveChallengeWidget : MonoBehaviour 
	{
		private const float ANIM_TIME = 0.5f;

		private ServiceReference<BasePlayerDataService> playerDataService;
		private ServiceReference<CupsService> cupsService;
		[SerializeField] private TextMeshProUGUI challengeDescriptionText;
		[SerializeField] private PositionSlider positionSlider;
		[SerializeField] private TextMeshProUGUI progressText;
		
		/// <summary>
		/// Updated only inside the tween callback, so it holds the value last drawn, which may be
		/// part way through a tween.
		/// </summary>
		private float currentValue;
		private float totalValue;

		public void Setup()
		{
			Setup(playerDataService.Reference.PlayerData.CupData);
		}
		
		public void Setup(CupData playerDataCupData)
		{
			var activeChallenge = playerDataCupData.ActiveChallenge;
			// With no active challenge the widget keeps whatever it showed before.
			if (activeChallenge == null)
			{
				return;
			}

			var description = activeChallenge.GetLocalizedDescription();
			var currentProgress = activeChallenge.ProgressCurrent;
			var maxProgress = activeChallenge.ProgressMax;

			challengeDescriptionText.text = description;

			totalValue = maxProgress;
			SetValue(currentProgress, false);
		}
	    
		/// <summary>
		/// Each tween step sets the slider to value/total and shows the value rounded and clamped
		/// to 0..total. For example, with a total of 10 and a value of 12.4, the slider gets 1.24
		/// and the label reads "10 / 10".
		/// </summary>
		public void SetValue (float finalValue, bool animated = true) 
		{
			var anim = DOVirtual.Float(currentValue, finalValue, ANIM_TIME, value =>
			{
				positionSlider.Value = value / totalValue;
				currentValue = value;

				int roundedTotalValue = Mathf.RoundToInt(totalValue);
				
				progressText.text = $"{Mathf.Clamp(Mathf.Round(value), 0, roundedTotalValue)} / {roundedTotalValue}";
			});

			if (!animated)
			{
				// Completing at once runs the callback with the final value, so the values are set
				// with no visible motion.
				anim.Complete();
			}
		}

		public void Hide (bool animated = true)
		{
			var anim = transform.DOScale(0f, ANIM_TIME).SetEase(Ease.InBack);
			if (!animated)
			{
				anim.Complete();
			}
		}

		public void Show (bool animated = true)
		{
			Setup();
						
			var anim = transform.DOScale(1f, ANIM_TIME).SetEase(Ease.OutBack);
			if (!animated)
			{
				anim.Complete();
			}
		}

		public void AddValue(int addedValue)
		{
			// Adds to the value last drawn, which may be an in-between value if a tween is still
			// running.
			SetValue(currentValue + addedValue);
		}
	}
}
