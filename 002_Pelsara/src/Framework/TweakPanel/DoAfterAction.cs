/*
 * Chooses whether the tweak panel refreshes or rebuilds after an action.
 */
namespace Pelsara.Framework.TweakPanel
{
	public enum DoAfterAction
	{
		Refresh,
		Rebuild
	}
}
