/*
 * List of hard-currency cards. Services are injected before base initialization so shopService is
 * ready. On each show the cards are rebuilt from the shop's hard-currency data before the base
 * show runs, and they are cleared once the window is hidden.
 */
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.UI.Generic;

namespace Pelsara.LaneRacers.UI.Shop
{
    public class HardCurrencyItemGUIs : ItemDictionaryGUI<HardCurrencyShopItem, HardCurrencyItemGUI>, Framework.UserInterface.IOnWindowHidden
    {
        [Framework.Core.ServiceLocator.Inject] private ShopService shopService;
        
        public override void OnWindowInitialized(Framework.UserInterface.Window window)
        {
            Framework.Core.ServiceLocator.ServiceInjector.InjectInto(this);
            base.OnWindowInitialized(window);
        }

        public override void OnWindowShow()
        {
            Populate(shopService.GetHardCurrencyData(), true);
            
            base.OnWindowShow();
        }
        
        public void OnWindowHidden()
        {
            Clear();
        }
    }
}
