/*
 * Shared base for cup leaderboard entries. Subclasses supply flags, identity and qualification,
 * while the base keeps the tier position and the last race's cup progress step that
 * CompetitionService assigns.
 */
using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Graphics.Character;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI.PlayerLabels;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame
{
    [Serializable]
    public abstract class Competitor
    {
        [SerializeField] protected int flags; 
        /// <summary>
        /// 1-based rank in the current tier, set by CompetitionService.
        /// </summary>
        [SerializeField] public int TierPosition ;
        [SerializeField] private CompetitorCupProgress cupProgressStep;

        public CompetitorCupProgress CupProgressStep => cupProgressStep;
        
        protected static ServiceReference<CompetitionService> competitionService;
        /// <summary>
        /// Resolved from the service locator on each access rather than stored in a field.
        /// </summary>
        protected BasePlayerDataService dataService => ServiceLocator.Instance.GetInstance<BasePlayerDataService>(true);

        public abstract void SetPoints(int amount);

        public abstract int GetFlags();

        public abstract int GetCurrentTierRelativePoints();

        public abstract string GetName();

        public abstract Texture GetTexture();

        public abstract BodyType GetBodyType();

        public abstract Locale GetLocale();

        public abstract bool IsQualified(int targetTierIndex);

        public void SetCupProgressStep(CompetitorCupProgress competitorCupProgress)
        {
            cupProgressStep = competitorCupProgress;
        }
    }
}
