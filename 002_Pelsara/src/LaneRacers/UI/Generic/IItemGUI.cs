/*
 * Item GUI initialized with an item id. The in keyword makes the type contravariant, and the
 * optional variant adds CanShow.
 */
namespace Pelsara.LaneRacers.UI.Generic
{
	public interface IItemGUI<in TItemIDType>
	{
		void Initialize(TItemIDType targetItem);
	}
	
	public interface IOptionalItemGUI<in TItemIDType> : IItemGUI<TItemIDType>
	{
		bool CanShow { get; }
	}
}
