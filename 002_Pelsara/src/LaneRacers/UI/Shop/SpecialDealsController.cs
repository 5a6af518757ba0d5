/*
 * Injects the shop service when its window initializes and, on each show, keeps its own GameObject
 * active only if the service reports at least one special deal.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Shop;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Shop
{
	public class SpecialDealsController : MonoBehaviour, IOnWindowInitialized, IOnWindowShow
	{
		[Inject]
		private ShopService shopService;

		public void OnWindowInitialized(Window window)
		{
			ServiceInjector.InjectInto(this);
		}

		public void OnWindowShow()
		{
			var deals = shopService.GetSpecialDealsData();
			gameObject.SetActive(deals.Count > 0);
		}
	}
}
