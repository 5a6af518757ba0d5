/*
 * Base leaderboard row. Initialize stores the competitor and marks the row as the local player's
 * when it is a PlayerCompetitor. SetBackgroundPerIndex then picks background, shadow sprites and
 * text colour: alternating by index for other competitors, and a fixed player style for the local
 * player. Subclasses use the helpers to show name, flag texture and position, and to switch the
 * qualified and not-qualified visuals against the current tier's relative maximum points.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.PlayerSaveData;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Windows.PodiumSequence
{
	public abstract class BaseLeaderboardItemGUI : MonoBehaviour
	{
		private static ServiceReference<BasePlayerDataService> playerDataService;

		[SerializeField] private Sprite backgroundAlternateSprite;
		[SerializeField] private Sprite backgroundDefaultSprite;
		[SerializeField] private Image backgroundImage;
		[SerializeField] private Sprite backgroundPlayerSprite;
		[SerializeField] private Sprite backgroundShadowDefaultSprite;
		[SerializeField] protected Image backgroundShadowImage;
		[SerializeField] private Sprite backgroundShadowPlayerSprite;

		protected bool isLocalPlayer;
		[SerializeField] private RawImage countryImage;
		[SerializeField] private Color defaultTextColor;
		[SerializeField] private Color playerTextColor;
		[SerializeField] private TextMeshProUGUI nameText;
		[SerializeField] protected TextMeshProUGUI pointsText;
		[SerializeField] protected TextMeshProUGUI positionText;
		[SerializeField] private GameObject qualifiedRootGameObject;
		[SerializeField] private GameObject notQualifiedRootGameObject;
		private RectTransform cachedRectTransform;
		protected Competitor competitor;

		public RectTransform RectTransform
		{
			get
			{
				if (cachedRectTransform == null)
				{
					// Cached on first access; the cast relies on this object being a UI element
					// whose transform is a RectTransform.
					cachedRectTransform = (RectTransform)transform;
				}

				return cachedRectTransform;
			}
		}

		private void SetTextColor(Color color)
		{
			positionText.color = color;
			nameText.color = color;
		}

		public void SetBackgroundPerIndex(int targetIndex)
		{
			if (!isLocalPlayer)
			{
				// Even indices get the alternate sprite and odd ones the default, e.g. rows 0 and
				// 2 alternate, 1 and 3 default.
				if (targetIndex % 2 == 0)
				{
					backgroundImage.sprite = backgroundAlternateSprite;
				}
				else
				{
					backgroundImage.sprite = backgroundDefaultSprite;
				}

				backgroundShadowImage.sprite = backgroundShadowDefaultSprite;
				SetTextColor(defaultTextColor);
			}
			else
			{
				SetTextColor(playerTextColor);
				backgroundImage.sprite = backgroundPlayerSprite;
				backgroundShadowImage.sprite = backgroundShadowPlayerSprite;
			}
		}

		public virtual void Initialize(Competitor targetItem)
		{
			competitor = targetItem;
			// The as-cast yields null for any other competitor type, so only PlayerCompetitor rows
			// get the player styling.
			isLocalPlayer = competitor as PlayerCompetitor != null;
		}

		protected void ShowCompetitorInfo(Competitor competitor)
		{
			countryImage.texture = competitor.GetTexture();
			nameText.text = competitor.GetName();
		}

		public void UpdatePosition(int targetPosition)
		{
			positionText.text = targetPosition.ToString();
		}

		protected void UpdateQualifiedStatus(int points)
		{
			// Reaching the threshold exactly counts as qualified, e.g. 40 points against a maximum
			// of 40 shows the qualified root.
			bool hasTopPoints = points >= playerDataService.Reference.PlayerData.CupData.GetRelativeMaxPointsInCurrentTier();
			qualifiedRootGameObject.SetActive(hasTopPoints);
			notQualifiedRootGameObject.SetActive(!hasTopPoints);
		}
	}
}
