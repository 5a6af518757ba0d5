/*
 * Drives one collectable tile in a collection screen. UpdateView stores the config and the owned
 * collectable, then switches the tile to locked or unlocked visuals and records that choice in
 * uiCollectableState. The button handler reads that state: a locked tile asks for a tooltip
 * through the injected event tracker, and an unlocked tile raises OnClickEvent. A looping scale
 * tween marks a collectable whose state has just changed. CompareTo sorts tiles by collectable
 * presence, then state, then level lock, then rarity.
 */
#region

using System;
using DG.Tweening;
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.UI.Widgets;
using Pelsara.Localizations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Pelsara.LaneRacers.UI
{
    public class UiCollectableItem : MonoBehaviour, IComparable<UiCollectableItem>
    {
        /// <summary>
        /// Tracks which visuals the tile is showing, so OnButtonClick can choose between the
        /// tooltip and the click event.
        /// </summary>
        protected enum UICollectableState
        {
            Locked,
            Unlocked
        }

        [Header("Functionality")] [SerializeField]
        protected Button button;

        protected RectTransform rectTransform;

        /// <summary>
        /// Raised only for unlocked tiles, with the config and collectable last passed to
        /// UpdateView.
        /// </summary>
        public event Action<ICollectableConfig, Collectable> OnClickEvent;

        [Header("Visuals")] [SerializeField] protected GameObject newVisuals;
        [SerializeField] protected GameObject selectedBackground;
        [SerializeField] protected Image rarityIcon;
        [SerializeField] protected Graphic[] rarityColoredImages;
        [SerializeField] protected Sprite lockedRarityBackground;
        [SerializeField] protected Image rarityBackground;
        [SerializeField] protected Image optionalLockedRarityBackground;
        [SerializeField] protected UiCollectableItemPreview preview;
        [SerializeField] protected UiCollectableItemPreview optionalLockedPreview;
        [SerializeField] protected Color lockedPreviewColor = Color.white;
        [SerializeField] protected GameObject unlockedContainer;
        [SerializeField] protected Image cupFlagIcon;

        [Header("Progress Content")] [SerializeField]
        protected GameObject progressContainer;

        [SerializeField] protected TextMeshProUGUI progressText;
        [SerializeField] protected Slider progressSlider;

        [Header("Locked Content")] [SerializeField]
        protected GameObject lockedContainer;

        [Pelsara.Framework.Core.ServiceLocator.Inject]
        protected IEventTracker dispatcher;

        protected UICollectableState uiCollectableState;

        /// <summary>
        /// Read-only, use UpdateView to update this
        /// </summary>
        public ICollectableConfig CurrentConfig { get; private set; }

        /// <summary>
        /// Read-only, use UpdateView to update this
        /// </summary>
        public Collectable CurrentCollectable { get; private set; }

        /// <summary>
        /// Kept so a new pulse can kill the one still running, and so the completion callback can
        /// restart the same sequence.
        /// </summary>
        private Sequence newAnimationSequence;

        /// <summary>
        /// Injection runs first, so dispatcher is set before any click can reach ShowLockedTooltip.
        /// </summary>
        private void Awake()
        {
            Pelsara.Framework.Core.ServiceLocator.ServiceInjector.InjectInto(this);

            rectTransform = GetComponent<RectTransform>();

            button.onClick.AddListener(OnButtonClick);
        }

        /// <summary>
        /// Removing the listener keeps the button from calling back into a destroyed tile.
        /// </summary>
        private void OnDestroy()
        {
            button.onClick.RemoveListener(OnButtonClick);
        }

        private void OnButtonClick()
        {
            switch (uiCollectableState)
            {
                case UICollectableState.Locked:
                    ShowLockedTooltip();
                    break;
                case UICollectableState.Unlocked:
                    // Clicking an unlocked tile also clears the collectable's HadStateChange flag.
                    // The running pulse then stops at its next completion.
                    if (newVisuals.activeSelf) HideNewAnimation();

                    if (null != OnClickEvent) OnClickEvent(CurrentConfig, CurrentCollectable);
                    break;
            }
        }

        /// <summary>
        /// Picks one of two tooltip texts. A tile with a collectable whose config uses a vehicle
        /// level lock shows the level and the localized name. Every other case shows how many more
        /// duplicates are needed. For example, a cost of 10 with 4 owned shows "6". With no
        /// collectable, the owned amount counts as 0 and GetDuplicateCost is given null.
        /// </summary>
        protected virtual void ShowLockedTooltip()
        {
            if (null != CurrentCollectable && LevelLockType.Vehicle == CurrentConfig.LevelLockType)
            {
                var data = new[]
                {
                    CurrentConfig.LevelLock.ToString(),
                    Localization.Localize(CurrentConfig.LocalizationKey)
                };
                dispatcher.Dispatch(this,
                    new ToggleTooltipEvent(LocalizationKeys.TooltipItemUnlockVehicleLevel.Localized, rectTransform,
                        data)
                );
            }
            else
            {
                var ownedAmount = null != CurrentCollectable ? CurrentCollectable.Duplicates.Amount : 0;
                var values = new[]
                {
                    (CurrentConfig.GetDuplicateCost(CurrentCollectable) - ownedAmount)
                    .ToString(),
                    Localization.Localize(CurrentConfig.LocalizationKey)
                };
                dispatcher.Dispatch(
                    this,
                    new ToggleTooltipEvent(
                        LocalizationKeys.TooltipItemUngathered.Localized,
                        rectTransform,
                        values)
                );
            }
        }

        /// <summary>
        /// Call this before relying on the tile's state or sort order, since CompareTo and the
        /// click handler both read CurrentConfig and CurrentCollectable.
        /// </summary>
        public void UpdateView(ICollectableConfig config, Collectable collectable,
            SnapshotFixedCache textureCache = null)
        {
            CurrentConfig = config;
            CurrentCollectable = collectable;

            // When the config has no rarity, these graphics keep whatever color they had before.
            for (var i = 0; i < rarityColoredImages.Length; i++)
                if (null != CurrentConfig.Rarity)
                    rarityColoredImages[i].color = CurrentConfig.Rarity.UiColor;

            // Hidden first, so a reused tile only shows the marker again if the new collectable
            // reports a state change.
            newVisuals.SetActive(false);

            // A null collectable means the player has none of it, so it is shown as locked with
            // zero progress.
            if (null == CurrentCollectable)
            {
                SetLockedState(CurrentConfig, CurrentCollectable, textureCache);
            }
            else
            {
                switch (CurrentCollectable.State)
                {
                    case CollectableState.Locked:
                        SetLockedState(CurrentConfig, CurrentCollectable, textureCache);
                        break;
                    case CollectableState.Unlocked:
                        SetUnlockedState(CurrentConfig, CurrentCollectable, textureCache);
                        break;
                }

                // The flag is consumed here, so the pulse plays on the first view after the change
                // and not on later refreshes.
                if (CurrentCollectable.HadStateChange)
                {
                    ShowNewAnimation();
                    CurrentCollectable.HadStateChange = false;
                }
            }
        }

        /// <summary>
        /// Shows the progress and locked containers and hides the unlocked one. When optional
        /// locked versions of the background and preview are assigned, it uses them in place of the
        /// regular ones.
        /// </summary>
        protected virtual void SetLockedState(ICollectableConfig config, Collectable collectable,
            SnapshotFixedCache textureCache)
        {
            progressContainer.SetActive(true);
            lockedContainer.SetActive(true);
            unlockedContainer.SetActive(false);

            UpdateProgress(config, collectable);

            //Update state
            uiCollectableState = UICollectableState.Locked;

            if (null != optionalLockedRarityBackground)
                optionalLockedRarityBackground.sprite = lockedRarityBackground;
            else if (null != rarityBackground)
                rarityBackground.sprite = lockedRarityBackground;

            var p = null != optionalLockedPreview
                ? optionalLockedPreview
                : preview;

            p.PreviewCollectable(config, textureCache);
            p.SetSaturation(1);
            p.SetColor(Color.white);
        }

        /// <summary>
        /// Example: 3 owned against a cost of 5 shows "3/5" and sets the slider to 0.6. The int
        /// amount is cast to float, so the division keeps its fraction.
        /// </summary>
        protected void UpdateProgress(ICollectableConfig config, Collectable collectable)
        {
            if (null != collectable)
            {
                progressText.text = string.Format("{0}/{1}", collectable.Duplicates.Amount,
                    config.GetDuplicateCost(collectable));

                progressSlider.value =
                    (float) collectable.Duplicates.Amount / config.GetDuplicateCost(collectable);
            }
            else
            {
                progressText.text = string.Format("0/{0}", config.GetDuplicateCost(null));

                progressSlider.value = 0f;
            }
        }

        /// <summary>
        /// Hides progress and lock content, applies the rarity icon and background when a rarity
        /// exists, and shows the cup flag only when the config has a cup reward.
        /// </summary>
        protected virtual void SetUnlockedState(ICollectableConfig config, Collectable collectable,
            SnapshotFixedCache textureCache)
        {
            progressContainer.SetActive(false);
            lockedContainer.SetActive(false);
            unlockedContainer.SetActive(true);

            if (null != rarityIcon && null != CurrentConfig.Rarity)
                rarityIcon.sprite = CurrentConfig.Rarity.IconSprite;

            //Update state
            uiCollectableState = UICollectableState.Unlocked;

            if (null != rarityBackground && null != CurrentConfig.Rarity)
                rarityBackground.sprite = CurrentConfig.Rarity.VehicleBackgroundSprite;

            cupFlagIcon.gameObject.SetActive(null != config.CupRewardId);
            if (null != config.CupRewardId)
                cupFlagIcon.sprite = config.CupRewardId.CupIcon;
            else
                cupFlagIcon.sprite = null;


            preview.PreviewCollectable(config, textureCache);

            preview.SetSaturation(1);
            preview.SetColor(Color.white);
        }

        /// <summary>
        /// Only deactivates the marker. The running sequence sees the inactive marker in its
        /// completion callback and stops looping.
        /// </summary>
        private void HideNewAnimation()
        {
            newVisuals.SetActive(false);

            if (null != CurrentCollectable) CurrentCollectable.HadStateChange = false;
        }

        /// <summary>
        /// One cycle runs 1.9 s. Y scales to 1.15 over 0.3 s and X over 0.4 s. From 0.1 s and 0.2
        /// s, each axis springs back to 1 over 1.2 s, ending at 1.4 s. A 0.5 s pause follows.
        /// </summary>
        private void ShowNewAnimation()
        {
            newVisuals.SetActive(true);

            // Kill(false) stops the old tween without jumping it to its end, so two sequences
            // never fight over the scale.
            if (null != newAnimationSequence) newAnimationSequence.Kill(false);

            newAnimationSequence = DOTween.Sequence();
            newAnimationSequence.Append(gameObject.transform.DOScaleY(1.15f, 0.3f));
            newAnimationSequence.Join(gameObject.transform.DOScaleX(1.15f, 0.4f));
            newAnimationSequence.Insert(0.1f, gameObject.transform.DOScaleY(1f, 1.2f).SetEase(Ease.OutElastic));
            newAnimationSequence.Insert(0.2f, gameObject.transform.DOScaleX(1f, 1.2f).SetEase(Ease.OutElastic));
            newAnimationSequence.AppendInterval(0.5f);
            newAnimationSequence.OnComplete(
                () =>
                {
                    // Restarts only while the marker is still visible, so hiding it ends the loop.
                    if (newVisuals.activeSelf)
                    {
                        //Loop it
                        newAnimationSequence.Restart();
                    }
                }
            );
        }

        public void SetSelected(bool selected)
        {
            selectedBackground.SetActive(selected);
        }

        #region Sorting

        /// <summary>
        /// Tiles with a collectable sort before those without. When both have one and their states
        /// differ, the order is descending by State, because the comparison is reversed. Otherwise
        /// it is ascending by LevelLock, then by rarity. Two tiles without collectables go straight
        /// to the LevelLock comparison.
        /// </summary>
        public int CompareTo(UiCollectableItem other)
        {
            var name = other.CurrentCollectable;

            if (null == name)
                if (null != CurrentCollectable)
                    return -1;

            if (null != name)
                if (null == CurrentCollectable)
                    return 1;

            if (null != name && null != CurrentCollectable)
                if (name.State != CurrentCollectable.State)
                    return name.State.CompareTo(CurrentCollectable.State);

            if (CurrentConfig.LevelLock != other.CurrentConfig.LevelLock)
                return CurrentConfig.LevelLock.CompareTo(other.CurrentConfig.LevelLock);

            return CompareToRarity(other);
        }

        /// <summary>
        /// Configs with a rarity sort before those without. Two null rarities compare equal.
        /// Otherwise the Rarity's own ascending CompareTo decides.
        /// </summary>
        int CompareToRarity(UiCollectableItem other)
        {
            var otherName = other.CurrentConfig;

            if (null == otherName.Rarity && null != CurrentConfig.Rarity)
                return -1;

            if (null != otherName.Rarity && null == CurrentConfig.Rarity)
                return 1;

            if (null == otherName.Rarity && null == CurrentConfig.Rarity)
                return 0;

            return CurrentConfig.Rarity.CompareTo(otherName.Rarity);
        }

        #endregion
    }
}
