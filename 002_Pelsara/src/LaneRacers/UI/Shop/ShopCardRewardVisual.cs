/*
 * Fills a daily-deal card from the item's type pattern and its first reward: the pattern is tinted
 * with that reward's rarity colour, the amount is put into localized text, and the preselected
 * item's preview is drawn into the snapshot image.
 */
using System.Linq;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.UI.Widgets;
using Pelsara.Localizations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Shop
{
	public class ShopCardRewardVisual : MonoBehaviour
	{
		[SerializeField]
		private RawImage rawImage;
		[SerializeField]
		private SnapshotImage snapshotImage;
		[SerializeField]
		private TextMeshProUGUI amountText;
		
		public void Setup(DailyDealsShopItem shopItem)
		{
			rawImage.texture = shopItem.Type.Pattern;
			// First throws if Rewards is empty, so the item needs at least one reward.
			Reward reward = shopItem.Rewards.First();
			rawImage.color = reward.Rarity.UiColor;
			amountText.text = LocalizationKeys.RewardCardAmount.FormatLocalized(reward.Value);
			reward.PreselectedItem.CreatePreview(snapshotImage);
    }
  }
}
