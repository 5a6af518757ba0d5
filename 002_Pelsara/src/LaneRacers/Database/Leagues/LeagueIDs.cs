/*
 * Asset type, created from the Database/Leagues menu, holding a Framework Enum of LeagueID values.
 */
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Database.Leagues
{
    [CreateAssetMenu(menuName = "Database/Leagues/LeaguesIDs", fileName = "LeaguesIDs")]
    public class LeagueIDs : Framework.Enums.Enum<LeagueID>
    {
    }
}
