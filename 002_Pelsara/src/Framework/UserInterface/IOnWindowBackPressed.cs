/*
 * Callback interface for a window that reacts to a back press.
 */
namespace Pelsara.Framework.UserInterface
{
	public interface IOnWindowBackPressed
	{
		void OnWindowBackPressed();
	}
}
