/*
 * Callback interface for a window that is starting to hide.
 */
namespace Pelsara.Framework.UserInterface
{
	public interface IOnWindowHide
	{
		void OnWindowHide();
	}
}
