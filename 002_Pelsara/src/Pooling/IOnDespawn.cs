namespace Pelsara.Pooling
{
	/// <summary>
	/// Interface that defines a callback to be executed on despawn
	/// </summary>
	public interface IOnDespawn
	{
		/// <summary>
		/// Called when an instance is despawned back to the pool.
		/// </summary>
		void OnDespawn();
	}
}
