/*
 * The first time its window is shown after the FifthReward tutorial is complete, fills the
 * tutorial button's substitution slot 0 with the localized name of the first unlocked head item in
 * the player's clothing collection.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.Localizations;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.Tutorials
{
    public class CharacterCustomizationLocalizationSubstitution : MonoBehaviour, IOnWindowShow
    {
        [Inject]
        private BasePlayerDataService playerDataService;

        [Inject]
        private TutorialService tutorialService;

        [SerializeField]
        private TutorialButton tutorialButton;

        private bool addedSubstitution;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        public void OnWindowShow()
        {
            // One time only
            if(addedSubstitution) {
                return;
            }
            if(!tutorialService.DidCompleteTutorial(TutorialId.FifthReward)) {
              return;
            }

            // Track down the right hat, must be a hat.
            string localizedHatKey = "UNKNOWN";
            List<CharacterClothingData> collection = playerDataService.PlayerData.CharacterClothingCollection.Collection;
            for (int i = 0; i < collection.Count; i++)
            {
                 CharacterClothingData data = collection[i];
                // The comparison is exact equality, so only items whose Slots value is exactly
                // Head qualify.
                if (data.Item.Slots != CharacterSlot.Head)
                {
                    continue;
                }

                // Left out intentionally, use the default one
                if (data.State == CollectableState.Locked)
                {
                    continue;
                }
                // Collection order decides which hat is used: the loop stops at the first unlocked
                // head item.
                localizedHatKey = Localization.Localize(data.Item.LocalizationKey);
                break;
            }
            tutorialButton.AddSubstitutionString(0, localizedHatKey);
            // Set only once the substitution is made, so earlier showings before the tutorial is
            // complete check again.
            addedSubstitution = true;
        }
    }
}
