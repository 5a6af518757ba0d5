/*
 * Lists special deals: the shop service is injected when the window initializes, and the
 * dictionary is repopulated from it on every show; unlike the soft-currency list, nothing clears
 * it on hide.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.UI.Generic;

namespace Pelsara.LaneRacers.UI.Shop
{
	public class SpecialDealItemGUIs : ItemDictionaryGUI<SpecialDealShopItem, SpecialDealItemGUI>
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
			Populate(shopService.GetSpecialDealsData(), true);
			base.OnWindowShow();
		}
	}
}
