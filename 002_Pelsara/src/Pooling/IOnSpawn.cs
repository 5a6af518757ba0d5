namespace Pelsara.Pooling
{
	/// <summary>
	/// Interface that defines a callback to be executed on spawn.
	/// </summary>
	public interface IOnSpawn
	{
		/// <summary>
		/// Called each time an instance is taken from the pool.
		/// </summary>
		void OnSpawn();
	}
}
