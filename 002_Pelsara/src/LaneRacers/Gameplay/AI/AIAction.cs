/*
 * AI action contract: Evaluate scores the action for a WorldContext, while Start and Update drive
 * it and return an ActionState.
 */
namespace Pelsara.LaneRacers.Gameplay.AI
{
	public interface AIAction
	{
		float Evaluate(WorldContext context);
		ActionState Start(VehicleAiInputController controller);
		ActionState Update(VehicleAiInputController controller);
	}
}
