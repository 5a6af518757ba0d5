/*
 * One row of the race standings. Initialize sets the position with its localized suffix, the
 * competitor's name, their country texture and a localized points string, then picks the sprites
 * and text colour. The player's row gets its own background, shadow and text colour. Other rows
 * alternate between two backgrounds depending on whether their position is even or odd, and share
 * the default shadow and colour. TogglePoints shows or hides the points icon and text together.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.UI.Generic;
using Pelsara.LaneRacers.Utility;
using Pelsara.Localizations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Pelsara.LaneRacers.Misc;

namespace Pelsara.LaneRacers.UI.Windows.PodiumSequence
{
    public class RacerResultGUI : MonoBehaviour, IItemGUI<RacerResult>
    {
        private static ServiceReference<CompetitionService> competitionService;

        [SerializeField] private TextMeshProUGUI positionText = null;
        [SerializeField] private TextMeshProUGUI nameText = null;
        [SerializeField] private Image pointsIcon = null;
        [SerializeField] private TextMeshProUGUI pointsText = null;
        [SerializeField] private RawImage countryImage = null;
        [SerializeField] private Image backgroundImage = null;
        [SerializeField] private Image backgroundShadowImage = null;

        [SerializeField] private Sprite backgroundDefaultSprite = null;
        [SerializeField] private Sprite backgroundAlternateSprite = null;
        [SerializeField] private Sprite backgroundPlayerSprite = null;
        [SerializeField] private Sprite backgroundShadowDefaultSprite = null;
        [SerializeField] private Sprite backgroundShadowPlayerSprite = null;

        [SerializeField] private Color defaultTextColor = default(Color);
        [SerializeField] private Color playerTextColor = default(Color);

        private RacerResult racerResult;

        public Image PointsIcon { get { return pointsIcon; } }

        private void SetTextColor(Color color)
        {
            positionText.color = color;
            nameText.color = color;
        }

        public void Initialize(RacerResult targetItem)
        {
            racerResult = targetItem;

            countryImage.texture = racerResult.Competitor.GetTexture();
            // For example, position 3 becomes "3" followed by the suffix that LocalizationHelper
            // returns for 3.
            positionText.text = racerResult.FinalPosition + LocalizationHelper.GetPositionSuffix(racerResult.FinalPosition);
            nameText.text = racerResult.Competitor.GetName();
            // The localized PodiumPoints text is used as a format string, with the earned points
            // as its only argument.
            pointsText.text = string.Format(LocalizationKeys.PodiumPoints.Localized, racerResult.EarnedPoints);

            // The player's row is detected by the competitor's type, not by
            // RacerResult.LocalPlayer.
            if (racerResult.Competitor is PlayerCompetitor)
            {
                SetTextColor(playerTextColor);
                backgroundImage.sprite = backgroundPlayerSprite;
                backgroundShadowImage.sprite = backgroundShadowPlayerSprite;
            }
            else
            {
                // Even positions such as 2 and 4 get the default background, and odd positions
                // such as 1 and 3 get the alternate one, which stripes the rows. The player's row
                // skips this whatever its position.
                if (racerResult.FinalPosition % 2 == 0)
                {
                    backgroundImage.sprite = backgroundDefaultSprite;
                }
                else
                {
                    backgroundImage.sprite = backgroundAlternateSprite;
                }
                backgroundShadowImage.sprite = backgroundShadowDefaultSprite;
                SetTextColor(defaultTextColor);
            }
        }

        public void TogglePoints(bool showPoints)
        {
            pointsIcon.gameObject.SetActive(showPoints);
            pointsText.gameObject.SetActive(showPoints);
        }
    }
}
