/*
 * Callback interface for a window that receives focus.
 */
namespace Pelsara.Framework.UserInterface
{
	public interface IOnWindowFocus
	{
		void OnWindowFocus();
	}
}
