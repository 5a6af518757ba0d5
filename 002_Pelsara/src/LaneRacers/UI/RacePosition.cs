/*
 * Shows the player's race position as a number with a localized ordinal suffix. A change slides
 * the old number out and the new one in. Position changes come from the vehicle's dispatcher, and
 * each triggers UpdateView. UpdateView stops any running update routine and starts a new one. The
 * routine compares the new position with previousRacePosition, where -1 means nothing has been
 * shown yet. With -1, or in the first-display case, it writes the value in place. Otherwise
 * RemoveOldPosition and ShowNewPosition run two short tweens in opposite directions. Window show
 * resets both text sets to the centre position, and previousRacePosition to -1.
 */
using DG.Tweening;
using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.UI.Widgets;
using Pelsara.Localizations;
using System;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class RacePosition : PlayerVehicleWidget
    {
        /// <summary>
        /// Anchored positions for the centre slot and for the left and right off-slot points that
        /// the numbers slide from and to.
        /// </summary>
        private static readonly Vector2 DEFAULT_POSITION = new Vector2(-116.68f, 11.7f);
        private static readonly Vector2 LEFT_POSITION = new Vector2(-400.0f, 11.7f);
        private static readonly Vector2 RIGHT_POSITION = new Vector2(123.5f, 11.7f);

        [SerializeField]
        private TextMeshProUGUI positionNumberText;

        [SerializeField]
        private TextMeshProUGUI positionOrdinalText;

        [SerializeField]
        private CanvasGroup positionCanvasGroup;

        [SerializeField]
        private TextMeshProUGUI previousPositionNumberText;

        [SerializeField]
        private TextMeshProUGUI previousPositionOrdinalText;

        [SerializeField]
        private CanvasGroup previousPositionCanvasGroup;

        /// <summary>
        /// Last position put on screen; -1 marks that no position has been shown since the window
        /// appeared.
        /// </summary>
        private int previousRacePosition;
        private Routine updateViewRoutine;

        protected override void NewVehicleSet(Vehicle vehicle)
        {
            vehicle.Dispatcher.Listen<VehicleRacePositionChangedEvent>(OnRacePositionChangedEvent);
        }

        protected override void WindowOnOnShownEvent(IWindow window)
        {
            // Vehicle is null until one has been assigned, so nothing is drawn yet.
            if (null != this.currentVehicle)
            {
                this.UpdateView(this.currentVehicle.RaceController.RacePosition);
            }

            this.previousRacePosition = -1;
            this.positionNumberText.rectTransform.anchoredPosition = DEFAULT_POSITION;
            this.positionCanvasGroup.alpha = 1;
            // The outgoing copy is hidden at first and becomes visible only during a change
            // animation.
            this.previousPositionCanvasGroup.alpha = 0;
            this.previousPositionNumberText.rectTransform.anchoredPosition = DEFAULT_POSITION;
        }

        protected override void WindowOnOnHiddenEvent(IWindow window)
        {
        }

        private void OnRacePositionChangedEvent(VehicleRacePositionChangedEvent data)
        {
            this.UpdateView(data.NewPosition);
        }

        private void UpdateView(int racePosition)
        {
            // Stops a running routine first, so two updates never drive the same texts at once.
            if (null != this.updateViewRoutine)
            {
                this.updateViewRoutine.Stop();
            }

            this.updateViewRoutine = Routine.Start(this.UpdateViewEnumerator(racePosition));
        }

        private IEnumerator UpdateViewEnumerator(int racePosition)
        {
            // A repeated position is ignored, so an event with an unchanged value causes no
            // animation.
            if (racePosition != this.previousRacePosition)
            {
                // Kills tweens still running from a previous change, so the new ones start from
                // clean values.
                DOTween.Kill(this.positionCanvasGroup, false);
                DOTween.Kill(this.previousPositionCanvasGroup, false);
                DOTween.Kill(this.positionNumberText.rectTransform, false);
                DOTween.Kill(this.previousPositionNumberText.rectTransform, false);

                // The first value after a reset is written in place without sliding.
                if (this.previousRacePosition == -1)
                {
                    this.positionCanvasGroup.alpha = 1;
                    this.positionNumberText.text = racePosition.ToString();
                    this.positionOrdinalText.text = this.GetOrdinalText(racePosition);
                    this.positionNumberText.rectTransform.anchoredPosition = DEFAULT_POSITION;
                }
                else
                {
                    // positive is true when the number drops, meaning the player moved up: going
                    // from 3 to 2, the old "3" slides right and fades out, while "2" enters from
                    // the left.
                    this.RemoveOldPosition(this.previousRacePosition, this.previousRacePosition > racePosition);
                    this.ShowNewPosition(racePosition, this.previousRacePosition > racePosition);
                }


                // Stored only after animating, because both helpers above compare against the old
                // value.
                this.previousRacePosition = racePosition;
            }

            // All work is done in the first step; the enumerator form lets UpdateView stop or
            // replace it uniformly.
            yield break;
        }

        private void ShowNewPosition(int racePosition, bool positive)
        {
            // A gain enters from the left and a loss from the right, mirroring RemoveOldPosition.
            var startPosition = LEFT_POSITION;

            if (!positive)
            {
                startPosition = RIGHT_POSITION;
            }

            this.positionCanvasGroup.alpha = 0;
            this.positionNumberText.rectTransform.anchoredPosition = startPosition;

            this.positionNumberText.rectTransform.DOAnchorPos(DEFAULT_POSITION, 0.2f).SetEase(Ease.OutCirc);
            this.positionCanvasGroup.DOFade(1, 0.2f);
            this.positionNumberText.text = racePosition.ToString();
            this.positionOrdinalText.text = this.GetOrdinalText(racePosition);
        }

        private void RemoveOldPosition(int oldPosition, bool positive)
        {
            // The outgoing copy starts in the centre and fades and slides out over 0.2 seconds.
            this.previousPositionNumberText.rectTransform.anchoredPosition = DEFAULT_POSITION;
            this.previousPositionNumberText.text = oldPosition.ToString();
            this.previousPositionOrdinalText.text = GetOrdinalText(oldPosition);

            this.previousPositionCanvasGroup.alpha = 1;
            this.previousPositionCanvasGroup.DOFade(0, 0.2f).SetEase(Ease.InCirc);

            var targetPosition = RIGHT_POSITION;

            if (!positive)
            {
                targetPosition = LEFT_POSITION;
            }

            this.previousPositionNumberText.rectTransform.DOAnchorPos(targetPosition, 0.2f).SetEase(Ease.InCirc);
        }

        private string GetOrdinalText(int racePosition)
        {
            // Positions 1 to 3 get their own suffix keys; any other value, including 0, uses the
            // generic suffix, and all are upper-cased with invariant culture.
            switch (racePosition)
            {
                case 1:
                    return LocalizationKeys.RaceFirstPlaceSuffix.Localized.ToUpperInvariant();
                case 2:
                    return LocalizationKeys.RaceSecondPlaceSuffix.Localized.ToUpperInvariant();
                case 3:
                    return LocalizationKeys.RaceThirdPlaceSuffix.Localized.ToUpperInvariant();
                default:
                    return LocalizationKeys.RaceOtherPlaceSuffix.Localized.ToUpperInvariant();
            }
        }
    }
}
