/*
 * Displays the number of cup flags collected and refreshes it whenever that currency changes.
 */
using Pelsara.LaneRacers.Metagame;

namespace Pelsara.LaneRacers.UI.Widgets
{
	public class CupFlagWidget : StatusWidget 
	{
		private Currency currency;
		protected override string StatusText()
		{
			return currency.Amount.ToString();
		}

		protected override void AddListeners()
		{
			// The currency object is kept so that RemoveListeners unsubscribes from the same
			// instance it subscribed to.
			currency = playerDataService.PlayerData.CupData.FlagsCollected;
			currency.OnCurrencyChanged += OnChanged;
		}

		protected override void RemoveListeners()
		{
			// Clearing the field makes a second removal do nothing.
			if (currency != null)
			{
				currency.OnCurrencyChanged -= OnChanged; 
				currency = null;
			}
		}

		private void OnChanged(int newAmount)
		{
			UpdateView();
		}
	}
}
