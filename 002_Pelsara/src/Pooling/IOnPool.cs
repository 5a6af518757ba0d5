namespace Pelsara.Pooling
{
	/// <summary>
	/// Interface that defines a callback to be executed when an instance is added to the object pool
	/// </summary>
	public interface IOnPool
	{
		/// <summary>
		/// Called when an instance is first added to the pool.
		/// </summary>
		void OnPool();
	}
}
