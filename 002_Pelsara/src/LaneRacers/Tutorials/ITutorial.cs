/*
 * Marks a tutorial by its TutorialId.
 */
namespace Pelsara.LaneRacers.Tutorials {
	public interface ITutorial
	{
		TutorialId TutorialId { get; }
	}
}
