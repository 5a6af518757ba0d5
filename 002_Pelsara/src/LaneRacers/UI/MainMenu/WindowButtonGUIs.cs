/*
 * On window initialization, initializes every child WindowButtonGUI, inactive ones included, and
 * registers each under its own window ID.
 */
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Snapshots.UI.Windows;
using Pelsara.LaneRacers.UI.Generic;

namespace Pelsara.LaneRacers.UI.MainMenu
{
    public class WindowButtonGUIs : ItemDictionaryGUI<NavigationWindowID, WindowButtonGUI>
    {
        public override void OnWindowInitialized(Window window)
        {
            base.OnWindowInitialized(window);

            foreach (var button in this.GetComponentsInChildren<WindowButtonGUI>(true))
            {
                // Initialize runs first so WindowID and the icon and name are set before the
                // button is keyed.
                button.Initialize();
                this.AddItemToDictionary(button.WindowID, button);
            }
        }
    }
}
