/*
 * Animates flags flying from a source object toward the collector, then feeds them into the tier
 * progress bar, credits them to the player's collected flags and marks save data dirty. The
 * handler is subscribed to the flags-added event only from window show to window hide.
 */
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.UI.Widgets.TierProgress;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class AddedFlagEffect : BaseFloatingIconEffectController, IOnWindowShow, IOnWindowHide
    {
        [SerializeField] private TierProgressGUIBase tierProgressGUIBase;
        
        private void OnAddedFrom(int newAmount, GameObject fromGameObject)
        {
            // When this component is inactive or disabled the flags are credited at once, with no
            // animation, no progress bar update and no dirty flag, so the amount is still
            // recorded.
            if (!isActiveAndEnabled)
            {
                playerDataService.Reference.PlayerData.CupData.FlagsCollected.AddAmount(newAmount);
                return;
            }

            AddObjects(newAmount, fromGameObject, OnCompleted);

            void OnCompleted()
            {
                // The progress bar is optional; without one only the saved count changes.
                if (tierProgressGUIBase != null)
                {
                    tierProgressGUIBase.AddValue(newAmount);
                }

                playerDataService.Reference.PlayerData.CupData.FlagsCollected.AddAmount(newAmount);
                playerDataService.Reference.SetDirty();
            }
        }

        void IOnWindowShow.OnWindowShow()
        {
            playerDataService.Reference.PlayerData.CupData.FlagsCollected.OnCurrencyAddedFromEvent += OnAddedFrom;
        }

        void IOnWindowHide.OnWindowHide()
        {
            playerDataService.Reference.PlayerData.CupData.FlagsCollected.OnCurrencyAddedFromEvent -= OnAddedFrom;
        }
    }
}
