/*
 * A loadable that lists the other loadables it depends on.
 */
namespace Pelsara.Framework.ResourceAssets.Loading
{
	public interface ILoadableWithDependencies : ILoadable
	{
		ILoadable[] LoadingDependencies { get; }
	}
}
