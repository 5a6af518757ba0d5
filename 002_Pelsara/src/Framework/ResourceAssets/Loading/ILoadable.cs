/*
 * Contract for a resource that loads, unloads and reports whether it is loaded.
 */
namespace Pelsara.Framework.ResourceAssets.Loading
{
	public interface ILoadable
	{
		void Load();

		void Unload();

		bool IsLoaded { get; }
	}
}
