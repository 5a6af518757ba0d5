/*
 * Lists soft-currency shop items: it injects the shop service when the window initializes, fills
 * the dictionary from that service each time the window shows, and clears it when the window
 * hides.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.UI.Generic;

namespace Pelsara.LaneRacers.UI.Shop
{
	public class SoftCurrencyItemGUIs : ItemDictionaryGUI<SoftCurrencyShopItem, SoftCurrencyItemGUI>, IOnWindowHidden
	{
		[Inject]
		private ShopService shopService;

		public override void OnWindowInitialized(Window window)
		{
			ServiceInjector.InjectInto(this);
			base.OnWindowInitialized(window);
		}

		public override void OnWindowShow()
		{
			Populate(shopService.GetSoftCurrencyData(), true);
			base.OnWindowShow();
		}

		public void OnWindowHidden()
		{
			Clear();
		}
	}
}
