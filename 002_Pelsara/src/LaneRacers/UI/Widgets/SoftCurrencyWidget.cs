/*
 * Shows the player's soft currency as an animated counter, subscribed to the currency's change
 * event while enabled and feeding each new amount to SetValue.
 */
using Pelsara.LaneRacers.Metagame;

namespace Pelsara.LaneRacers.UI.Widgets
{
    public class SoftCurrencyWidget : CountableAnimatedStatusWidget
    {
        private Currency currency;

        protected override string StatusText()
        {
            return currency.Amount.ToString();
        }

        protected override void AddListeners()
        {
            currency = playerDataService.PlayerData.SoftCurrency;
            // Seeds the counter with the current amount before subscribing, so the first display
            // shows it directly.
            animatedValue = currency.Amount;
            UpdateDisplay();

            currency.OnCurrencyChanged += OnChanged;
        }

        protected override void RemoveListeners()
        {
            currency.OnCurrencyChanged -= OnChanged;
        }

        private void OnChanged(int newAmount)
        {
            SetValue(newAmount);
        }
    }
}
