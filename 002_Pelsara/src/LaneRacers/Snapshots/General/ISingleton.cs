namespace Pelsara.LaneRacers.Snapshots.General
{
	/// <summary>
	/// Marks <see cref="Singleton{T}"/> and <see cref="SingletonBehaviour{T}"/> types, so a dependency
	/// on one is awaited through its static WaitFor instead of the service locator.
	/// </summary>
	public interface ISingleton
	{
	}
}
