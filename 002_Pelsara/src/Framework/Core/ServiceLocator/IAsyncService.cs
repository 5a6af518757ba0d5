/*
 * Marks a service whose readiness can be checked after it is created.
 */
namespace Pelsara.Framework.Core.ServiceLocator
{
	public interface IAsyncService
	{
		bool IsServiceReady { get; }
	}
}
