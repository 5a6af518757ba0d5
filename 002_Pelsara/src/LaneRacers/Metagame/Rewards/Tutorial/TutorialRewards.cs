/*
 * Asset type, creatable from the editor's asset menu, that is an Enum<TutorialReward> collection
 * of tutorial reward entries.
 */
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Rewards.Tutorial
{
    [CreateAssetMenu(menuName = "Database/Tutorial/Rewards", fileName = "TutorialRewards")]
    public class TutorialRewards : Enum<TutorialReward>
    {
    }
}
