/*
 * Holds one serializable integer balance and reports it through two events. Reset, add, remove and
 * set all write the field and then raise OnCurrencyChanged with the new total. AnimatedAddAmount
 * only raises OnCurrencyAddedFromEvent with the amount and its source object and leaves the
 * balance untouched, so the value changes only when a listener later calls AddAmount.
 */
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame
{
    [System.Serializable]
    public class Currency
    {
        [SerializeField] private int amount;
        public int Amount { get { return this.amount; } }

        public delegate void CurrencyChangedDelegate(int newAmount);
        public event CurrencyChangedDelegate OnCurrencyChanged;

        public delegate void CurrencyAddedFromDelegate(int newAmount, GameObject fromGameObject);
        public event CurrencyAddedFromDelegate OnCurrencyAddedFromEvent;

        private void DispatchOnCurrencyAddedFrom(int amount, GameObject fromGameObject)
        {
            if (OnCurrencyAddedFromEvent != null)
            {
                OnCurrencyAddedFromEvent(amount, fromGameObject);
            }
        }

        private void DispatchCurrencyChanged()
        {
            if (OnCurrencyChanged != null)
            {
                OnCurrencyChanged(this.amount);
            }
        }

        public void ResetAmount()
        {
            this.amount = 0;
            this.DispatchCurrencyChanged();
        }

        /// <summary>
        /// True when the balance covers the request, equality included: with 50 held, HasAmount(50)
        /// is true and HasAmount(51) is false.
        /// </summary>
        public bool HasAmount(int amount)
        {
            return amount <= this.amount;
        }

        public void AddAmount(int amount)
        {
            this.ChangeAmountBy(amount);
        }

        /// <summary>
        /// Notifies listeners of an amount::int to be added, together with the object it comes from.
        /// </summary>
        public void AnimatedAddAmount(int amount, GameObject fromGameObject)
        {
            // A zero amount raises no event at all.
            if (amount == 0)
            {
                return;
            }

            this.DispatchOnCurrencyAddedFrom(amount, fromGameObject);
        }

        public void RemoveAmount(int amount)
        {
            // Negates the amount and reuses ChangeAmountBy, so removing 30 from 50 leaves 20 and
            // fires OnCurrencyChanged(20); nothing here keeps the result from going below zero.
            this.ChangeAmountBy(-amount);
        }

        private void ChangeAmountBy(int amount)
        {
            this.amount += amount;
            this.DispatchCurrencyChanged();
        }

        public void SetAmount(int amount)
        {
            this.amount = amount;
            this.DispatchCurrencyChanged();
        }
	}
}
