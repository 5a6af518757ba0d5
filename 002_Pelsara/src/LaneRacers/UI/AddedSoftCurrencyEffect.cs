/*
 * Animates soft-currency icons flying from the object that produced them to the collector point,
 * and only when the flight finishes adds the amount to the player's soft currency and marks save
 * data dirty. It reacts to additions only between window show and hide.
 */
using Pelsara.Framework.UserInterface;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class AddedSoftCurrencyEffect : BaseFloatingIconEffectController, IOnWindowShow, IOnWindowHide
    {
        private void OnCurrencyAddedFrom(int newAmount, GameObject fromGameObject)
        {
            AddObjects(newAmount, fromGameObject, OnCompleted);

            void OnCompleted()
            {
                playerDataService.Reference.PlayerData.SoftCurrency.AddAmount(newAmount);
                playerDataService.Reference.SetDirty();
            }
        }

        void IOnWindowShow.OnWindowShow()
        {
            playerDataService.Reference.PlayerData.SoftCurrency.OnCurrencyAddedFromEvent += OnCurrencyAddedFrom;
        }

        void IOnWindowHide.OnWindowHide()
        {
            playerDataService.Reference.PlayerData.SoftCurrency.OnCurrencyAddedFromEvent -= OnCurrencyAddedFrom;
        }
    }
}
