/*
 * Callback interface for a window that is starting to show.
 */
namespace Pelsara.Framework.UserInterface
{
	public interface IOnWindowShow
	{
		void OnWindowShow();
	}
}
