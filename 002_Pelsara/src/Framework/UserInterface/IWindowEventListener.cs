namespace Pelsara.Framework.UserInterface
{
	/// <summary>
	/// Subscribes the listener to the events of the given window, and unsubscribes it again.
	/// </summary>
	public interface IWindowEventListener
	{
		void RegisterEvents(IWindow dispatcher);
		void UnregisterEvents(IWindow dispatcher);
	}
}
