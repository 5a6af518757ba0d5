/*
 * Contract for a tweak panel: register objects, add named actions with a follow-up refresh or
 * rebuild, and ask whether the panel is open.
 */
namespace Pelsara.Framework.TweakPanel
{
	public interface ITweakPanelService
	{
		void RegisterTweakableObject(object instance);

		void UnregisterTweakableObject(object instance);

		void AddTweakAction(object target, System.Action action, string name, DoAfterAction doAfterAction = DoAfterAction.Refresh);
		
		bool IsOpen();
	}
}
