/*
 * Shows the player's hard currency as an animated counter, subscribing to the currency's change
 * event while enabled and passing each new amount to SetValue.
 */
using Pelsara.LaneRacers.Metagame;

namespace Pelsara.LaneRacers.UI.Widgets
{
    public class HardCurrencyWidget : CountableAnimatedStatusWidget
    {
        private Currency currency;

        protected override string StatusText()
        {
            return currency.Amount.ToString();
        }

        protected override void AddListeners()
        {
            currency = playerDataService.PlayerData.HardCurrency;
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
