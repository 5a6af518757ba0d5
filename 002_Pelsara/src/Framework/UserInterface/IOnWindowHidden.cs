/*
 * Callback interface for a window that has finished hiding.
 */
namespace Pelsara.Framework.UserInterface
{
	public interface IOnWindowHidden
	{
		void OnWindowHidden();
	}
}
