/*
 * Contract to preview an effect and to deactivate it, optionally at once.
 */
namespace Pelsara.LaneRacers.Gameplay
{
	public interface IEffectPreview
	{
		void Preview();

		void Deactivate(bool instant = false);
	}
}
