/*
 * Callback interface for a window that has finished showing.
 */
namespace Pelsara.Framework.UserInterface
{
	public interface IOnWindowShown
	{
		void OnWindowShown();
	}
}
