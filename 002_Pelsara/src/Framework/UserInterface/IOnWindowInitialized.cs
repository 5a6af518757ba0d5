/*
 * Callback interface that receives the window being initialized.
 */
namespace Pelsara.Framework.UserInterface
{
	public interface IOnWindowInitialized
	{
		void OnWindowInitialized(Window window);
	}
}
