/*
 * Names the stages of a service instance: none, registered and ready.
 */
namespace Pelsara.Framework.Core.ServiceLocator
{
	public enum ServiceInstanceState
	{
		None,
		Registered,
		Ready
	}
}
