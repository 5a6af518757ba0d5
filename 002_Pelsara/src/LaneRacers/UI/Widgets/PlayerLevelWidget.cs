/*
 * Shows the player's display level with a fill bar for progress toward the next level. It
 * refreshes whenever the level or XP currency changes or its window is shown. Every refresh also
 * plays a short scale pulse on the holder.
 */
using DG.Tweening;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Widgets
{
    public class PlayerLevelWidget : StatusWidget, IOnWindowShown
    {
        [SerializeField] private FillbarGUISubPrefab fillbarGUISubPrefab;
        [SerializeField] private Transform holderTransform;

        private Currency playerLevel;
        private Currency playerXp;

        protected override string StatusText()
        {
            return playerLevelService.CurrentDisplayLevel.ToString();
        }

        protected override void AddListeners()
        {
            playerLevel = playerDataService.PlayerData.PlayerLevel;
            playerXp = playerDataService.PlayerData.PlayerXp;
            playerXp.OnCurrencyChanged += OnChanged;
            // Both currencies use one handler, so a change to either one refreshes the same view.
            playerLevel.OnCurrencyChanged += OnChanged;
        }

        protected override void RemoveListeners()
        {
            // Skips currencies that AddListeners has not yet assigned.
            if (playerXp != null)
            {
                playerXp.OnCurrencyChanged -= OnChanged;
            }

            if (playerLevel != null)
            {
                playerLevel.OnCurrencyChanged -= OnChanged;
            }
        }

        private void OnChanged(int newAmount)
        {
            UpdateView();
        }

        protected override void UpdateView()
        {
            base.UpdateView();
            fillbarGUISubPrefab.Instance.Value = playerLevelService.PercentPlayerLevelProgress;
            // Scale pulse: the holder grows to 1.3 over 0.2 s, then, after a 0.2 s delay, returns
            // to 1 over 0.5 s, ending about 0.7 s after the refresh.
            holderTransform.DOScale(1.3f, 0.2f).SetEase(Ease.OutCirc);
            holderTransform.DOScale(Vector3.one, 0.5f).SetDelay(0.2f).SetEase(Ease.OutBack);
        }

        void IOnWindowShown.OnWindowShown()
        {
            UpdateView();
        }
    }
}
