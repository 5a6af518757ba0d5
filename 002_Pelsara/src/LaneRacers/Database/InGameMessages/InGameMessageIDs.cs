/*
 * Asset type, created from the Database/UI menu, holding a Framework Enum of InGameMessageID
 * values.
 */
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Database.InGameMessages
{
    [CreateAssetMenu(menuName = "Database/UI/InGameMessageIDs", fileName = "InGameMessageIDs")]
    public class InGameMessageIDs : Framework.Enums.Enum<InGameMessageID>
    {
    }
}
