/*
 * Creates service instances on request from a locator and disposes of them.
 */
namespace Pelsara.Framework.Core.ServiceLocator
{
	public interface IServiceFactory
	{
		object GetInstance(IServiceLocator source);

		void DisposeOfInstance(object instance);
	}
}
