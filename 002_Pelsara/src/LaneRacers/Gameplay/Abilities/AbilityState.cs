/*
 * Ability states. None is -1, so InActive holds 0, which is the default value.
 */
namespace Pelsara.LaneRacers.Gameplay.Abilities
{
	public enum AbilityState
	{
		None = -1,
		InActive,
		Ready,
		Active
	}
}
