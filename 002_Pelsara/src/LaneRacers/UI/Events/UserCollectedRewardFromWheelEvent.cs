/*
 * Pairs the collected reward with the wheel type that produced it. Only the constructor sets both
 * values, because the property setters are private.
 */
namespace Pelsara.LaneRacers.UI.Events
{
  using JetBrains.Annotations;
  using Pelsara.LaneRacers.Metagame.Rewards;

  /// <summary>
  /// The user has collected their reward from <see cref="RewardsWheelType"/>.
  /// </summary>
  public class UserCollectedRewardFromWheelEvent
  {
    [PublicAPI]
    public UserCollectedRewardFromWheelEvent(Reward targetReward, RewardsWheelType targetRewardsWheelType)
    {
      this.Reward = targetReward;
      this.RewardsWheelType = targetRewardsWheelType;
    }

    [PublicAPI]
    public Reward Reward { get; private set; }

    [PublicAPI]
    public RewardsWheelType RewardsWheelType { get; private set; }
  }
}
