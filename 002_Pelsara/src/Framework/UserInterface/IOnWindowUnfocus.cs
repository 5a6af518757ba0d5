/*
 * Callback interface for a window that is losing focus.
 */
namespace Pelsara.Framework.UserInterface
{
	public interface IOnWindowUnfocus
	{
		void OnWindowUnfocus();
	}
}
