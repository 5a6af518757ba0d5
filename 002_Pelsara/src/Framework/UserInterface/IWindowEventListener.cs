namespace Pelsara.Framework.UserInterface
{
	/// <summary>
	/// Subscribes the listener to the events of the given window.
	/// </summary>
	public interface IWindowEventListener
	{
		void RegisterEvents(IWindow dispatcher);
	}
}
