/*
 * Shows a missed reward as a snapshot preview of its preselected item, for use as an item in a
 * generic list.
 */
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.UI.Generic;
using Pelsara.LaneRacers.UI.Widgets;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Cups
{
  public class MissedRewardGUI : MonoBehaviour, IItemGUI<Reward>
  {
    [SerializeField]
    private SnapshotImage rewardPreview;

    public void Initialize(Reward targetItem)
    {
      targetItem.PreselectedItem.CreatePreview(rewardPreview);
    }
  }
}
