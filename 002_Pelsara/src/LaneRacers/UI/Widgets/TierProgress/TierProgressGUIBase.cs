/*
 * Shows the player's progress through the current cup tier as a slider fill. The no-argument Setup
 * reads the cup data. The middle Setup turns flag counts into "flags within this tier", and the
 * last one sets the title and total and jumps the slider to the start value. The static service
 * references are shared by every instance and are filled by the injection in OnWindowInitialized,
 * so Setup and Show only work after that has run. Subclasses supply the title text and the rule
 * for whether the widget should be shown.
 */
using DG.Tweening;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Widgets.TierProgress
{
	public abstract class TierProgressGUIBase : MonoBehaviour, IOnWindowInitialized
	{
		protected static ServiceReference<BasePlayerDataService> playerDataService;
		protected static ServiceReference<CupsService> cupsService;

		[SerializeField] private Image backgroundImage;
		[SerializeField] protected TextMeshProUGUI titleText;
		[SerializeField] private PositionSlider positionSlider;

		private float currentValue;
		protected float totalValue;

		public abstract bool NeedsToBeDisplayed { get; }


		public virtual void OnWindowInitialized(Window window)
		{
			ServiceInjector.InjectInto(this);
		}

		public void Setup()
		{
			var playerCupData = playerDataService.Reference.PlayerData.CupData;
			Setup(playerCupData);
		}

		public void Setup(CupData playerDataCupData)
		{
			// Flags are cumulative, so the previous tier's maximum is subtracted from both counts;
			// e.g. tier 3 with maxima 100 (tier 2) and 250 (tier 3) and 160 flags collected gives
			// total 150 and collected 60, a 0.4 fill.
			int currentTierMaxFlags = playerDataCupData.GetMaxFlagsInTier(playerDataCupData.Tier - 1);
			int totalFlags = playerDataCupData.GetMaxFlagsInTier(playerDataCupData.Tier) - currentTierMaxFlags;
			int flagsCollected = playerDataCupData.FlagsCollected.Amount - currentTierMaxFlags;

			Setup(playerDataCupData.Tier, totalFlags, flagsCollected);
		}

		public void Setup(int tier, float targetTotal, float targetInitial)
		{
			SetTitle(tier);

			totalValue = targetTotal;

			SetValue(targetInitial, false);
		}

		public void SetValue(float finalValue, bool animated = true)
		{
			// Tweens from the last reported value over 0.5 s; when not animated, Complete jumps
			// the tween to its end, so OnValueUpdated still runs with the final value.
			var valueModification = DOVirtual.Float(currentValue, finalValue, 0.5f, OnValueUpdated);

			if (!animated)
			{
				valueModification.Complete();
			}
		}

		public virtual void OnValueUpdated(float value)
		{
			positionSlider.Value = value / totalValue;
			currentValue = value;
		}

		public void Hide(bool animated = true)
		{
			Tweener tweener = transform.DOScale(0f, 0.5f).SetEase(Ease.InBack);

			if (!animated)
			{
				tweener.Complete();
			}
		}

		public void Show(bool animated = true)
		{
			Setup();

			Tweener tweener = transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);

			if (!animated)
			{
				tweener.Complete();
			}
		}

		public void AddValue(int addedValue)
		{
			// Adds to currentValue, which follows the tween frame by frame, so a call made
			// mid-tween starts from the value shown at that moment.
			SetValue(currentValue + addedValue);
		}

		public void ToggleBackground(bool isOn)
		{
			backgroundImage.gameObject.SetActive(isOn);
		}

		protected abstract void SetTitle(int targetCupTier);
	}
}
