/*
 * Keeps the daily-deals refresh text current while the window is visible. On show it refreshes the
 * deals, sets the text and starts a routine that rewrites the text each minute; hiding stops that
 * routine.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Shop;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Shop
{
	public class DailyDealsController : MonoBehaviour, IOnWindowInitialized, IOnWindowShow, IOnWindowHide
	{
		[Inject] private ShopService shopService;

		[SerializeField] private TextMeshProUGUI refreshText;

		private Routine refreshRoutine;

		public void OnWindowInitialized(Framework.UserInterface.Window window)
		{
			ServiceInjector.InjectInto(this);
		}

		public void OnWindowShow()
		{
			shopService.RefreshDailyDeals();

			SetDailyRefreshText();
			StartRefresh();
		}

		public void OnWindowHide()
		{
			refreshRoutine.Stop();
		}

		void StartRefresh()
		{
			refreshRoutine = Routine.Start(UpdateDailyRefreshTextEnumerator());
		}

		System.Collections.IEnumerator UpdateDailyRefreshTextEnumerator()
		{
			// Waits until the next whole minute: at second 45 it waits 15s, and at second 0 a full
			// 60s. Each pass then starts a new routine.
			int delta = 60 - System.DateTime.Now.Second;
			yield return new WaitForSeconds(delta);
			SetDailyRefreshText();

			StartRefresh();
		}

		void SetDailyRefreshText()
		{
			refreshText.text = shopService.GetDailyDealsRefreshText();
		}
	}
}
