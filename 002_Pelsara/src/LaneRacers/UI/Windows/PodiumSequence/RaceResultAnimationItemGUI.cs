/*
 * One step of the podium sequence, showing the finished race's standings. Setup builds one result
 * per vehicle from the race controller and scores finish positions with the cups service, but only
 * while points are being collected for a cup. It then sorts the results by final position and
 * passes them to the result list. PrepareForAnimation hides the rows. AnimateInEnumerator reveals
 * them, adds the local player's earned points to the saved flag count, and waits one second.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.UI.Generic;
using Pelsara.LaneRacers.Utility;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pelsara.LaneRacers.Misc;

namespace Pelsara.LaneRacers.UI.Windows.PodiumSequence
{
    public class RaceResultAnimationItemGUI : BaseAnimationItemGUI
    {
        [Inject] private CupsService cupsService = null;
        [Inject] private RaceController raceController = null;

        [SerializeField] private RacerResultGUIs racerResultGUIs = null;

        private bool qualifyingForNextLeague;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        public override void ResetToHidden()
        {
            racerResultGUIs.Clear();
        }

        public override void Setup(bool isCupActive, bool isQualifyingForNextLeague, bool willStartQualifyingForNextLeague, bool isCupCompleted)
        {
            List<RacerResult> leaderboard = GenerateRaceLeaderboard();
            
            // Points are hidden while the player is qualifying for the next league. The flag must
            // be set before Populate, because RacerResultGUIs applies it to each row as that row
            // is added.
            racerResultGUIs.TogglePoints(!isQualifyingForNextLeague);
            racerResultGUIs.Populate(leaderboard);

            qualifyingForNextLeague = isQualifyingForNextLeague;
        }

        private List<RacerResult> GenerateRaceLeaderboard()
        {
            List<RacerResult> racerResults = new List<RacerResult>();

            // When no cup is collecting points, every result keeps 0 earned points, so
            // AnimateInEnumerator later adds nothing to the flag count.
            bool calculatePoints = cupsService.IsCollectingPointsForCup;
            foreach (var vehicle in raceController.Vehicles)
            {
                int earnedPoints = 0;

                if (calculatePoints)
                {
                    earnedPoints = cupsService.GetFlagCountForFinishing(vehicle.RaceController.FinishPosition);
                }

                // The player's own entry is found by comparing vehicle references.
                // GetLocalplayerRaceResults later finds it again through this flag.
                var racerResult = new RacerResult(vehicle, vehicle.RaceController.Competitor,
                    earnedPoints, vehicle == raceController.PlayerVehicle);
                racerResults.Add(racerResult);
            }

            // Sorts in ascending FinalPosition order, so position 1 comes first. List.Sort is not
            // stable, so results with equal positions have no fixed order.
            racerResults.Sort((competitorA, competitorB) =>
            {
                return competitorA.FinalPosition.CompareTo(competitorB.FinalPosition);
            });

            return racerResults;
        }

        public override void PrepareForAnimation()
        {
             racerResultGUIs.HideAll();
        }

        public override bool StayOnScreen
        {
            get { return true; }
        }

        public override IEnumerator AnimateInEnumerator()
        {
            racerResultGUIs.AnimateIn();

            // Reads from the rows currently held by the list, not from the list built in Setup.
            RacerResult localplayerRaceResult = GetLocalplayerRaceResults();
            int earnedPoints = localplayerRaceResult.EarnedPoints;
            // Only positive amounts are added; a result with 0 points leaves the saved flag count
            // unchanged.
            if (earnedPoints > 0) {
                playerDataService.PlayerData.CupData.FlagsCollected.AddAmount(earnedPoints);
            }

            // The row animation runs on its own, so this wait is what holds the sequence on this
            // step for one second.
            yield return new WaitForSeconds(1);
        }

        private RacerResult GetLocalplayerRaceResults()
        {
            foreach (KeyValuePair<RacerResult, RacerResultGUI> pair in racerResultGUIs.Items)
            {
                RacerResult racerResult = pair.Key;
                if (racerResult.LocalPlayer)
                {
                    return racerResult;
                }
            }

            return null;
        }

        public override IEnumerator AnimateOutEnumerator()
        {
            racerResultGUIs.AnimateOut();
            yield return new WaitForSeconds(.5f);
        }
    }
}
