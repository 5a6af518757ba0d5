/*
 * Measures one visit to the character customization window. Building the event starts the clock
 * and begins counting clothing changes from the global dispatcher. When that window hides, the
 * event records the time spent, the selected character and its head, torso and legs items, then
 * marks itself ready and submits. Until then IsReady is false, so an earlier AddEvent keeps it
 * pending. After submitting, it detaches from the dispatcher and the window service.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Analytics.Data;
using System;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.UI.Events;

namespace Pelsara.LaneRacers.Analytics.Events
{
    public class CharacterCustomizationAnalyticsEvent : BaseAnalyticsEvent
    {
        #region Nested Type: ParametersID

        private class ParametersID
        {
            public const string HAT_ID = "HatID";
            public const string OUTFIT_ID = "OutfitID";
            public const string LEG_ID = "LegID";
            public const string CHARACTER_ID = "CharacterID";
            public const string TIME_SPENT = "TimeSpent";
            public const string CHANGES_MADE = "ChangesMade";
        }

        #endregion

        #region Fields

        /**************************************************/
        private const string EVENT_ID = "CharacterCustomizationEvent";

        /**************************************************/
        private static ServiceReference<IWindowService> windowService;

        /**************************************************/
        private bool isReady;

        /**************************************************/
        private DateTime openTime;

        #endregion

        #region Constructors

        /**************************************************/
        public CharacterCustomizationAnalyticsEvent()
        {
            // Both subscriptions last until Finish. If the window never hides, the event stays
            // subscribed and is never sent.
            windowService.Reference.OnHideWindowEvent += OnHideWindow;
            globalDispatcher.Reference.Listen<UserChangedClothingItemEvent>(OnUserChangedClothing);
            // The count starts as "0" so that IncreaseParameterCount parses it and adds to it.
            SetParamenterValue(ParametersID.CHANGES_MADE, 0);
            openTime = DateTime.UtcNow;
        }

        #endregion

        #region Methods

        /**************************************************/
        public override string EventID
        {
            get { return EVENT_ID; }
        }

        /**************************************************/
        public override AnalyticsProviderType TrackProviders
        {
            get { return AnalyticsProviderType.Seltalio; }
        }

        /**************************************************/
        public override bool IsReady
        {
            get { return isReady; }
        }

        /**************************************************/
        private void OnHideWindow(IWindow window)
        {
            // Other windows hiding are ignored.
            if (window == WindowID.CharacterCustomizationWindow.GetWindow())
            {
                Finish();
            }
        }

        /**************************************************/
        private void OnUserChangedClothing(UserChangedClothingItemEvent userChangedClothingItemEvent)
        {
            // Each clothing change adds one. For example, three changes before closing send "3".
            IncreaseParameterCount(ParametersID.CHANGES_MADE, 1);
        }

        /**************************************************/
        private void Finish()
        {
            // Time is in seconds, with fractions. For example, a window open for 12.5 seconds
            // records 12.5.
            TimeSpan delta = (DateTime.UtcNow - openTime);
            SetParamenterValue(ParametersID.TIME_SPENT, delta.TotalSeconds);

            // The character is identified by its name localization key.
            SetParamenterValue(ParametersID.CHARACTER_ID,
                playerDataService.Reference.PlayerData.SelectedCharacter.NameLocalizationKey);

            CharacterConfig selectedCharacter = playerDataService.Reference.PlayerData.SelectedCharacter;
            CharacterData characterData = playerDataService.Reference.PlayerData.CharacterCollection.Get(selectedCharacter);

            // Stores what CharacterOutfit.GetForSlotMask returns for the head, torso and legs
            // slots, converted to strings.
            SetParamenterValue(ParametersID.HAT_ID, characterData.CharacterOutfit.GetForSlotMask(CharacterSlot.Head));
            SetParamenterValue(ParametersID.OUTFIT_ID, characterData.CharacterOutfit.GetForSlotMask(CharacterSlot.Torso));
            SetParamenterValue(ParametersID.LEG_ID, characterData.CharacterOutfit.GetForSlotMask(CharacterSlot.Legs));

            // The flag must be set before Submit. Otherwise AddEvent would queue the event again
            // instead of sending it.
            isReady = true;
            Submit();
            // Listeners are released only after submitting, so the change count is final when it
            // is sent.
            globalDispatcher.Reference.ReleaseAll(this);
            windowService.Reference.OnHideWindowEvent -= OnHideWindow;
        }

        #endregion
    }
}
