/*
 * Drives the cup leaderboard rows on the podium: it builds one row per competitor, records whether
 * any competitor earned points this race, and later animates the rows into their post-race order.
 * Callers populate first, then call ShowPointsAdded, then run ShowPositionChangesEnumerator. That
 * enumerator captures each row's laid-out Y position, turns off the layout group and tweens each
 * row that moved into the slot of its new position. Populate turns the layout group back on, so
 * the next population is laid out normally again.
 */
using DG.Tweening;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.UI.Generic;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Windows.PodiumSequence
{
    public class CompetitorCupProgressGUIs : ItemDictionaryGUI<Competitor, CompetitorCupProgressGUI>
    {
        [SerializeField] private VerticalLayoutGroup verticalLayoutGroup;

        private int defaultChildCount;
        /// <summary>
        /// True when at least one added competitor has EarnedPoints above zero; callers read it to
        /// decide whether to run the points and reordering animations at all.
        /// </summary>
        private bool havePointsToAdd;
        /// <summary>
        /// Anchored Y of each row, in the order items enumerates, captured while the layout group
        /// still controls placement; entry i is the slot for position i + 1.
        /// </summary>
        private List<float> finalItemsAnchorecPositionY;

        public bool HavePointsToAdd => havePointsToAdd;

        public override void OnWindowInitialized(Framework.UserInterface.Window window)
        {
            base.OnWindowInitialized(window);
            defaultChildCount = transform.childCount;
        }

        public override void Populate(IList<Competitor> collection, bool activated = true)
        {
            // Re-enabled because ShowPositionChangesEnumerator leaves it disabled after moving
            // rows by hand.
            verticalLayoutGroup.enabled = true;
            // Cleared before the base population so a flag from an earlier race does not carry
            // over.
            havePointsToAdd = false;
            base.Populate(collection, activated);
        }

        /// <summary>
        /// This method will also update havePointsToAdd if needed.
        /// </summary>
        public override CompetitorCupProgressGUI AddItem(Competitor itemId, bool activated = true)
        {
            if (itemId.CupProgressStep.EarnedPoints > 0)
            {
                havePointsToAdd = true;
            }

            return base.AddItem(itemId, activated);
        }
        public void ShowPointsAdded()
        {
            foreach (KeyValuePair<Competitor, CompetitorCupProgressGUI> keyValuePair in items)
            {
                CompetitorCupProgressGUI itemGUI = keyValuePair.Value;
                itemGUI.AddEarnedPointsToTotalPoints();
            }
        }

        public IEnumerator ShowPositionChangesEnumerator()
        {
            // Captured before disabling the layout group, so the recorded positions are the
            // laid-out slots rather than positions mid-tween.
            GenerateFinalItemHeightList();

            // With the layout group off, the sibling changes and anchored-position tweens below
            // are not overridden by the group re-arranging its children.
            verticalLayoutGroup.enabled = false;
            // Counts only rows that actually move, so the stagger has no gaps: the first mover
            // starts at 0 s, the second at 0.15 s, the third at 0.3 s.
            int count = 0;
            Sequence lastSequence = null;

            CompetitorCupProgressGUI lastPositionGUI = null;

            foreach (KeyValuePair<Competitor, CompetitorCupProgressGUI> keyValuePair in items)
            {
                CompetitorCupProgressGUI currentCupProgressGUI = keyValuePair.Value;

                currentCupProgressGUI.SetBackgroundPerIndex(currentCupProgressGUI.CompetitorCupProgress.PositionAfterRace);
                currentCupProgressGUI.UpdatePosition(currentCupProgressGUI.CompetitorCupProgress.PositionAfterRace);
                currentCupProgressGUI.UpdatePositionDifferenceIcon();
                currentCupProgressGUI.ToggleShadown(false);

                // The first row seeds the search for the row with the largest PositionAfterRace,
                // which ends up as the last-placed row.
                if(lastPositionGUI == null)
                {
                    lastPositionGUI = currentCupProgressGUI;
                }

                if (currentCupProgressGUI.CompetitorCupProgress.PositionAfterRace > lastPositionGUI.CompetitorCupProgress.PositionAfterRace)
                {
                    lastPositionGUI = currentCupProgressGUI;
                }

                // Rows whose position did not change still get their background, position label
                // and icon refreshed above, but no tween.
                if(currentCupProgressGUI.CompetitorCupProgress.PositionDifference == 0)
                {
                    continue;
                }

                lastSequence = DOTween.Sequence();
                lastSequence.AppendInterval(count * 0.15f);

                if (currentCupProgressGUI.CompetitorCupProgress.PositionDifference > 0)
                {
                    // A row moving up is drawn above its neighbours and grows to 1.2 while it
                    // travels; a row moving down is put first, drawn behind, and shrinks to 0.8.
                    lastSequence.AppendCallback(() =>
                    {
                        currentCupProgressGUI.RectTransform.SetAsLastSibling();
                    });

                    lastSequence.Append(currentCupProgressGUI.transform.DOScale(1.2f,0.15f).SetEase(Ease.InCirc));

                }
                else
                {
                    lastSequence.AppendCallback(() =>
                    {
                        currentCupProgressGUI.RectTransform.SetAsFirstSibling();
                    });

                    lastSequence.Append(currentCupProgressGUI.transform.DOScale(0.8f, 0.15f).SetEase(Ease.InCirc));

                }

                // Positions start at 1, hence the minus one: a competitor finishing third takes
                // the Y recorded at index 2.
                float yAnchoredPosition = finalItemsAnchorecPositionY[currentCupProgressGUI.CompetitorCupProgress.PositionAfterRace - 1];
                lastSequence.Append(currentCupProgressGUI.RectTransform.DOAnchorPosY(yAnchoredPosition, 0.4f).SetEase(Ease.InOutCirc));
                lastSequence.Append(currentCupProgressGUI.transform.DOScale(1f, 0.15f).SetEase(Ease.OutCirc));

                ++count;
            }

            // Every sequence lasts the same 0.7 s after its own delay, and the last one created
            // has the longest delay, so waiting for it is enough for all of them to finish.
            if(lastSequence != null)
            {
                yield return lastSequence.WaitForCompletionEnumerator();
            }

            // Only the last-placed row gets its shadow back once the reordering is done.
            lastPositionGUI.ToggleShadown(true);
        }

        private void GenerateFinalItemHeightList()
        {

            finalItemsAnchorecPositionY = new List<float>();
            List<CompetitorCupProgressGUI> competitorsCupProgressGUIs = items.Values.ToList();

            for (int i = 0; i < competitorsCupProgressGUIs.Count; ++i)
            {
                CompetitorCupProgressGUI currentCompetitorCupProgressGUI = competitorsCupProgressGUIs[i];
                finalItemsAnchorecPositionY.Add(currentCompetitorCupProgressGUI.RectTransform.anchoredPosition.y);
            }
        }
    }
}
