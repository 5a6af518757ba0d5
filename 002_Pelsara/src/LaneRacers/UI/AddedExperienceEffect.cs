/*
 * Turns an XP-added event into a floating-icon flight and grants the XP only once the icons land.
 * It handles events only while its window is shown: show subscribes the handler and hide removes
 * the same handler.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame.Cups;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class AddedExperienceEffect : BaseFloatingIconEffectController, IOnWindowShow, IOnWindowHide
    {
        private ServiceReference<PlayerLevelService> playerLevelService;

        private void OnXPAddedFrom(int ammount, GameObject targetGameObject)
        {
            AddObjects(ammount, targetGameObject, OnCompleted);

            void OnCompleted()
            {
                // XP goes through the level service rather than being added to the currency
                // directly, and only then is the save data flagged dirty.
                playerLevelService.Reference.IncreasePlayerXp(ammount);
                playerDataService.Reference.SetDirty();
            }
        }

        void IOnWindowShow.OnWindowShow()
        {
            playerDataService.Reference.PlayerData.PlayerXp.OnCurrencyAddedFromEvent += OnXPAddedFrom;
        }

        void IOnWindowHide.OnWindowHide()
        {
            playerDataService.Reference.PlayerData.PlayerXp.OnCurrencyAddedFromEvent -= OnXPAddedFrom;
        }
    }
}
