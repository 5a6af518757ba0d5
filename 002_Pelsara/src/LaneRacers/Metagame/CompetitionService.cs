/*
 * Keeps the cup's tier leaderboards inside the saved CupData, building each tier with eight
 * competitors: AI opponents, plus the player in the current tier. A CupStartedEvent rebuilds every
 * tier from a shuffled copy of the opponent pool. A TierChangedEvent moves the player and the old
 * tier's qualified competitors into the new tier. After a race, UpdateResults records before and
 * after leaderboard positions for each current-tier competitor, and SimulateProgress adds random
 * flags to AI entries. List changes are followed by SortTiers and SetDirty.
 */
using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.ScriptExecutionOrder;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Graphics.Character;
using Pelsara.LaneRacers.Metagame.Challenges;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Sheets;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame
{
    [ExecutionOrder(-10)]
    public class CompetitionService : MonoBehaviour
    {
        /// <summary>
        /// Size of each generated tier; MovePlayerToTier also trims the new tier against it.
        /// </summary>
        private const int TIER_COMPETITOR_COUNT = 8;
        /// <summary>
        /// Start flags are drawn from [previous tier cap, cap + this) in GetTierStartFlags.
        /// </summary>
        private const int TIER_START_FLAGS_RANGE = 10;

        private PlayerCompetitor playerCompetitor;

        [Inject]
        private BasePlayerDataService dataService;

        [Inject]
        private IEventTracker globalDispatcher;

        [Inject]
        private RaceController raceController;

        [Inject]
        private CupsService cupsService;

        /// <summary>
        /// Created lazily and reused. Its values come from saved player data, so any instance
        /// reports the same flags.
        /// </summary>
        public PlayerCompetitor PlayerCompetitor
        {
            get
            {
                if (playerCompetitor == null)
                {
                    playerCompetitor = new PlayerCompetitor();
                }

                return playerCompetitor;
            }
        }

        private CupData cupData => dataService.PlayerData.CupData;

        /// <summary>
        /// Mandatory competitors come first. The current tier's list then fills up to amount in its
        /// stored order, skipping the player and any entry already added. When Tier is past the
        /// last competition, the last one is used. Contains compares references, as no shown
        /// competitor type overrides Equals.
        /// </summary>
        public List<AICompetitor> GetAiCompetitors(int amount)
        {
            var aiCompetitors = new List<AICompetitor>();
            var currentCompetition = cupData.Tier < cupData.TierCompetitions.Count
                ? cupData.TierCompetitions[cupData.Tier]
                : cupData.TierCompetitions.Last();
            aiCompetitors.AddRange(GetMandatoryCompetitors());
            for (var index = 0; index < currentCompetition.Competitors.Count; index++)
            {
                if (aiCompetitors.Count == amount)
                {
                    break;
                }

                var potentialCompetitor = currentCompetition.Competitors[index];
                if (aiCompetitors.Contains(potentialCompetitor as AICompetitor))
                {
                    continue;
                }

                if (potentialCompetitor is PlayerCompetitor)
                {
                    continue;
                }

                aiCompetitors.Add(potentialCompetitor as AICompetitor);
            }

            return aiCompetitors;
        }

        /// <summary>
        /// Only an unlocked, unfinished DefeatCompetitorChallenge adds its competitor, so that
        /// opponent is placed ahead of the tier entries.
        /// </summary>
        private List<AICompetitor> GetMandatoryCompetitors()
        {
            var mandatoryCompetitors = new List<AICompetitor>();
            var defeatCompetitorChallenge = cupData.ActiveChallenge as DefeatCompetitorChallenge;
            if (defeatCompetitorChallenge != null && defeatCompetitorChallenge.IsUnlocked() && !defeatCompetitorChallenge.IsDone())
            {
                mandatoryCompetitors.Add(defeatCompetitorChallenge.Competitor);
            }

            return mandatoryCompetitors;
        }

        /// <summary>
        /// Sorts every tier, then numbers the current tier from 1. The returned list is the one
        /// stored in CupData, not a copy, so callers that reorder it reorder the saved tier.
        /// </summary>
        public List<Competitor> GetCurrentCompetitors()
        {
            SortTiers();
            Competition tierCompetition;
            if (cupData.Tier < cupData.TierCompetitions.Count)
            {
                tierCompetition = cupData.TierCompetitions[cupData.Tier];
            }
            else
            {
                tierCompetition = cupData.TierCompetitions.Last();
            }

            var competitors = tierCompetition.Competitors;
            UpdateCurrentTierPositions(competitors);
            return competitors;
        }

        /// <summary>
        /// Injection must come before the subscriptions, since the handlers use the injected
        /// services.
        /// </summary>
        private void Awake()
        {
            ServiceInjector.InjectInto(this);
            globalDispatcher.Listen<CupStartedEvent>(OnCupStartedEvent);
            globalDispatcher.Listen<TierChangedEvent>(OnTierChangedEvent);
        }

        private void OnCupStartedEvent(CupStartedEvent obj)
        {
            Initialize();
        }

        private void OnTierChangedEvent(TierChangedEvent tierChangedEvent)
        {
            MovePlayerToTier(tierChangedEvent.PreviousTier, tierChangedEvent.NewTier);
        }

        private void Initialize()
        {
            // Replaces any earlier competitions. The pool is a copy, so removing used opponents
            // leaves the player's opponent collection intact.
            cupData.TierCompetitions = new List<Competition>();
            var opponentPool = new List<OpponentData>();
            opponentPool.AddRange(dataService.PlayerData.OpponentCollection.Collection);
            opponentPool.Shuffle();
            // Without tier challenges a single tier 0 is built. Otherwise one competition is built
            // per tier challenge, and the player goes into the current tier.
            if (cupData.TierChallenges.Count == 0)
            {
                CreateNoCupCompetitors(opponentPool);
            }
            else
            {
                for (var tier = 0; tier < cupData.TierChallenges.Count; tier++)
                {
                    PopulateTierCompetition(tier, opponentPool);
                }
                // The player replaces the first generated AI entry of the current tier before
                // sorting.
                AddPlayerToTier(cupData.Tier);
                SortTiers();
                DebugData();
                dataService.SetDirty();
            }
        }

        private void CreateNoCupCompetitors(List<OpponentData> opponentPool)
        {
            PopulateTierCompetition(0, opponentPool);
            AddPlayerToTier(0);
            SortTiers();
            DebugData();
            dataService.SetDirty();
        }

        /// <summary>
        /// Orders each tier by relative points, highest first. The subtracted cap depends only on
        /// CupData.Tier, so it is the same for every competitor and the order equals ordering by
        /// flags. OrderByDescending is stable, so ties keep their previous order.
        /// </summary>
        private void SortTiers()
        {
            for (var tierCompetitionIndex = 0; tierCompetitionIndex < cupData.TierCompetitions.Count; tierCompetitionIndex++)
            {
                var competitors = cupData.TierCompetitions[tierCompetitionIndex].Competitors;
                cupData.TierCompetitions[tierCompetitionIndex].Competitors = competitors.OrderByDescending(x => x.GetCurrentTierRelativePoints()).ToList();
            }
        }

        /// <summary>
        /// Drops the entry at index 0 and appends the player, keeping the count unchanged. The
        /// dropped entry is whichever is first at that moment, which is the top-ranked one when the
        /// list is sorted.
        /// </summary>
        private void AddPlayerToTier(int tierIndex)
        {
            var currentTierCompetition = cupData.TierCompetitions[tierIndex];
            currentTierCompetition.Competitors.RemoveAt(0);
            currentTierCompetition.Competitors.Add(PlayerCompetitor);
        }

        /// <summary>
        /// Walks backwards so RemoveAt doesn't shift entries not yet checked; every player entry is
        /// removed.
        /// </summary>
        private void RemovePlayerFromTier(int tierIndex)
        {
            var oldTierCompetition = cupData.TierCompetitions[tierIndex];
            for (int i = oldTierCompetition.Competitors.Count - 1; i >= 0; i--)
            {
                var competitor = oldTierCompetition.Competitors[i];
                if (competitor is PlayerCompetitor)
                {
                    oldTierCompetition.Competitors.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Example: the new tier holds 8 and three old-tier competitors qualified, so 5 places
        /// remain. The first 3 of the new tier are removed and the 3 qualifiers are moved in. All
        /// AI in the new tier then get fresh start flags and caps, the player takes index 0's
        /// place, and tiers are re-sorted before TierCompetitorsChangedEvent is sent.
        /// </summary>
        private void MovePlayerToTier(int oldTierIndex, int tierIndex)
        {
            // The player is removed first, so GetQualifiedCompetitors returns only AI entries.
            RemovePlayerFromTier(oldTierIndex);
            var oldTierCompetition = cupData.TierCompetitions[oldTierIndex];
            var newTierCompetition = cupData.TierCompetitions[tierIndex];

            // Qualified means flags at least the old tier's cap, since IsQualified reduces to that
            // comparison.
            var qualifiedCompetitors = GetQualifiedCompetitors(oldTierIndex);

            var currentCompetitorsCount = newTierCompetition.Competitors.Count;
            var availableCompetitorsPlaces = TIER_COMPETITOR_COUNT - qualifiedCompetitors.Count;
            var removeCount = currentCompetitorsCount - availableCompetitorsPlaces;

            newTierCompetition.Competitors.RemoveRange(0, removeCount);
            for (int i = 0; i < qualifiedCompetitors.Count; i++)
            {
                var competitor = qualifiedCompetitors[i];
                oldTierCompetition.Competitors.Remove(competitor);

                newTierCompetition.Competitors.Add(competitor);
            }

            UpdateCompetitorsPoints(newTierCompetition);
            AddPlayerToTier(tierIndex);
            SortTiers();
            dataService.SetDirty();
            globalDispatcher.Dispatch(this, new TierCompetitorsChangedEvent());
        }

        private List<Competitor> GetQualifiedCompetitors(int targetTierIndex)
        {
            return cupData.TierCompetitions[targetTierIndex].Competitors.Where(competitor => competitor.IsQualified(targetTierIndex)).ToList();
        }

        /// <summary>
        /// Uses cupData.Tier, not the tier of targetCompetition, for both start flags and the cap.
        /// The values therefore follow whichever tier CupData holds when this runs.
        /// </summary>
        private void UpdateCompetitorsPoints(Competition targetCompetition)
        {
            for (int i = 0; i < targetCompetition.Competitors.Count; i++)
            {
                var competitor = targetCompetition.Competitors[i];
                var aiCompetitor = (AICompetitor) competitor;
                if (aiCompetitor == null)
                {
                    continue;
                }

                competitor.SetPoints(GetTierStartFlags());
                aiCompetitor.SetMaxPoints(cupData.GetMaxFlagsInCurrentTier());
            }
        }

        /// <summary>
        /// Alternates male and female picks, starting with male. Each pick is the first pooled
        /// opponent with that body type whose locale isn't among this tier's locales. Each pick is
        /// removed from the pool so that entry isn't chosen again. Start flags come from the
        /// current Tier, while the cap uses this tier's index.
        /// </summary>
        private void PopulateTierCompetition(int index, List<OpponentData> opponentPool)
        {
            var tierCompetition = new Competition();
            var getFirstBody = true;
            for (int i = 0; i < TIER_COMPETITOR_COUNT; i++)
            {
                BodyType bodyType;
                if (getFirstBody)
                {
                    bodyType = BodyType.Male;
                }
                else
                {
                    bodyType = BodyType.Female;
                }

                var firstOpponentData = opponentPool.FirstOrDefault(o => o.BodyType == bodyType 
                                                                         && !tierCompetition.GetLocalesInCompetition().Contains(o.Locale));
                opponentPool.Remove(firstOpponentData);
                getFirstBody = !getFirstBody;
                var competitor = new AICompetitor(firstOpponentData, GetTierStartFlags(),
                    cupData.GetMaxFlagsInTier(index));
                tierCompetition.Competitors.Add(competitor);
            }

            cupData.TierCompetitions.Add(tierCompetition);
        }

        /// <summary>
        /// Unity's integer Random.Range excludes the max. With a previous tier cap of 50 this
        /// returns 50 to 59; at tier 0 with tier challenges it returns 0 to 9.
        /// </summary>
        private int GetTierStartFlags()
        {
            var startingFlagsAmount = cupData.GetMaxPointsInPreviousTier();
            var targetStartingFlags = Random.Range(startingFlagsAmount, startingFlagsAmount + TIER_START_FLAGS_RANGE);
            return targetStartingFlags;
        }

        /// <summary>
        /// Positions are 1-based, matching the list order.
        /// </summary>
        private void UpdateCurrentTierPositions(List<Competitor> competitors)
        {
            for (int i = 0; i < competitors.Count; i++)
            {
                competitors[i].TierPosition = i + 1;
            }
        }

        /// <summary>
        /// Each AI entry in the current tier gains a randomized share of playerFlagScore, capped at
        /// its maxFlags. The player is skipped by the as-cast.
        /// </summary>
        public void SimulateProgress(int playerFlagScore)
        {
            var tierCompetition = cupData.Tier < cupData.TierCompetitions.Count
                ? cupData.TierCompetitions[cupData.Tier]
                : cupData.TierCompetitions.Last();
            for (int i = 0; i < tierCompetition.Competitors.Count; i++)
            {
                var aiCompetitor = tierCompetition.Competitors[i] as AICompetitor;
                if (aiCompetitor != null)
                {
                    aiCompetitor.SimulateProgress(playerFlagScore);
                }
            }

            SortTiers();
            dataService.SetDirty();
        }

        /// <summary>
        /// Logs every tier on one line, giving name, locale name and flags for each competitor.
        /// </summary>
        private void DebugData()
        {
            string debugText = string.Empty;
            for (int tierCompetitionIndex = 0; tierCompetitionIndex < cupData.TierCompetitions.Count; tierCompetitionIndex++)
            {
                var tierCompetition = cupData.TierCompetitions[tierCompetitionIndex];
                debugText += "[ Tier " + tierCompetitionIndex + ": ";
                for (int competitorIndex = 0; competitorIndex < tierCompetition.Competitors.Count; competitorIndex++)
                {
                    debugText +=
                        tierCompetition.Competitors[competitorIndex].GetName() + " " +
                        tierCompetition.Competitors[competitorIndex].GetLocale().Name + " " +
                        tierCompetition.Competitors[competitorIndex].GetFlags() + "       ";
                }

                debugText += "] ";
            }

            Debug.Log(debugText);
        }

        public void UpdateResults()
        {
            UpdateCompetitorsCupProgress();
        }

        private int GetPointsForFinishingRace(int finishPosition)
        {
            return cupsService.GetFlagCountForFinishing(finishPosition);
        }

        /// <summary>
        /// Does nothing unless points are being collected for a cup. Each current-tier competitor
        /// gets a CompetitorCupProgress from its relative points before the race and the flags it
        /// earned. The player and AI racers in this race earn by finish position; other AI earn by
        /// simulation.
        /// </summary>
        private void UpdateCompetitorsCupProgress()
        {
            if (!cupsService.IsCollectingPointsForCup)
            {
                return;
            }

            var competitorsByPreviousPoint = GetCurrentCompetitors();
            // Flags the player earned for finishing plus those for the win streak. This total
            // scales the simulated gain of AI entries not in the race.
            var simulationFlags =
                cupsService.GetFlagCountForFinishing(raceController.PlayerVehicle.RaceController.FinishPosition) +
                cupsService.GetFlagCountForWinStreak(dataService.PlayerData.WinStreak);
            for (int i = 0; i < competitorsByPreviousPoint.Count; i++)
            {
                var competitor = competitorsByPreviousPoint[i];
                var previousPoints = competitor.GetCurrentTierRelativePoints();
                var playerCompetitor = competitor as PlayerCompetitor;
                int targetPoints = 0;
                if (playerCompetitor != null)
                {
                    targetPoints = GetPointsForFinishingRace(raceController.PlayerVehicle.RaceController.FinishPosition);
                }
                else
                {
                    var aiCompetitor = competitor as AICompetitor;
                    // AI entries racing in this race are found by comparing each vehicle's
                    // race-controller Competitor with the entry. No match means the entry gets a
                    // simulated gain.
                    var vehicle = raceController.Vehicles.FirstOrDefault(vehicle => vehicle.RaceController.Competitor == competitor);
                    if (vehicle != null)
                    {
                        targetPoints = GetPointsForFinishingRace(vehicle.RaceController.FinishPosition);
                    }
                    else if (aiCompetitor != null)
                    {
                        targetPoints = aiCompetitor.GetSimulatedFlags(simulationFlags);
                    }
                }
               
                var cupProgressStep = new CompetitorCupProgress(previousPoints, targetPoints);
                competitor.SetCupProgressStep(cupProgressStep);
            }

            // Ranks by FinalPoints, highest first. On equal points the player sorts ahead of an
            // AI, and two AIs fall back to ordinal name order.
            competitorsByPreviousPoint.Sort((competitorA, competitorB) =>
            {
                if (competitorA is PlayerCompetitor && competitorB is AICompetitor && competitorA.CupProgressStep.FinalPoints == competitorB.CupProgressStep.FinalPoints)
                {
                    return -1;
                }
                
                if (competitorB is PlayerCompetitor && competitorA is AICompetitor && competitorA.CupProgressStep.FinalPoints == competitorB.CupProgressStep.FinalPoints)
                {
                    return 1;
                }
                
                if (competitorA.CupProgressStep.FinalPoints == competitorB.CupProgressStep.FinalPoints)
                {
                    return string.Compare(competitorA.GetName(), competitorB.GetName(), System.StringComparison.Ordinal);
                }

                return competitorB.CupProgressStep.FinalPoints.CompareTo(competitorA.CupProgressStep.FinalPoints);
            });
            // Positions are 0-based indexes into the sorted list.
            for (var index = 0; index < competitorsByPreviousPoint.Count; index++)
            {
                var competitorsByCurrentPoint = competitorsByPreviousPoint[index].CupProgressStep;
                competitorsByCurrentPoint.SetLeaderboardPositionAfterRace(index);
            }

            // Applies the same ordering over PreviousPoints. This sort is left in place, so the
            // stored current tier ends in pre-race order. CalculateDifference runs once both
            // positions are set.
            competitorsByPreviousPoint.Sort((competitorA, competitorB) =>
            {
                if (competitorA is PlayerCompetitor && competitorB is AICompetitor && competitorA.CupProgressStep.PreviousPoints == competitorB.CupProgressStep.PreviousPoints)
                {
                    return -1;
                }
                
                if (competitorB is PlayerCompetitor && competitorA is AICompetitor && competitorA.CupProgressStep.PreviousPoints == competitorB.CupProgressStep.PreviousPoints)
                {
                    return 1;
                }
                if (competitorA.CupProgressStep.PreviousPoints == competitorB.CupProgressStep.PreviousPoints)
                {
                    return string.Compare(competitorA.GetName(), competitorB.GetName(), System.StringComparison.Ordinal);
                }

                return competitorB.CupProgressStep.PreviousPoints.CompareTo(competitorA.CupProgressStep.PreviousPoints);
            });
            for (var index = 0; index < competitorsByPreviousPoint.Count; index++)
            {
                var competitorsByCurrentPoint = competitorsByPreviousPoint[index].CupProgressStep;
                competitorsByCurrentPoint.SetLeaderboardPositionBeforeRace(index);
                competitorsByCurrentPoint.CalculateDifference();
            }
        }

        /// <summary>
        /// The sheet row is playerLevel + 1. Finishing 1st to 4th reads the matching XP column; any
        /// other position earns 0.
        /// </summary>
        public int GetRaceXp()
        {
            var playerLevel = dataService.PlayerData.PlayerLevel.Amount;
            var finishPosition = raceController.PlayerVehicle.RaceController.FinishPosition;
            var xp = 0;
            var record = RaceXpRewardsSheet.Instance[playerLevel + 1];
            switch (finishPosition)
            {
                case 1:
                    xp = record.XPPosition1;
                    break;
                case 2:
                    xp = record.XPPosition2;
                    break;
                case 3:
                    xp = record.XPPosition3;
                    break;
                case 4:
                    xp = record.XPPosition4;
                    break;
            }

            return xp;
        }

        /// <summary>
        /// Calls GetCurrentCompetitors, so it also sorts and renumbers the tiers. Returns null when
        /// the current tier holds no player entry.
        /// </summary>
        public PlayerCompetitor GetPlayerCompetitor()
        {
            var competitors = GetCurrentCompetitors();
            for (int i = 0; i < competitors.Count; i++)
            {
                var competitor = competitors[i];
                var playerCompetitor = competitor as PlayerCompetitor;
                if (playerCompetitor != null)
                {
                    return playerCompetitor;
                }
            }

            return null;
        }
    }
}
