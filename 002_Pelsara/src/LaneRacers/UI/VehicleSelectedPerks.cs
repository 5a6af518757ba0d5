/*
 * Shows the selected vehicle's three perks, tied to levels 1, 5 and 9, and fades each one whose
 * level the vehicle hasn't reached. Clicking a perk dispatches a tooltip toggle anchored at that
 * button, with the perk's name and description tinted by the serialized colors. The parameterless
 * UpdateView records the vehicle that the click handlers describe.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Perks;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.EventTracking;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI
{
    public class VehicleSelectedPerks : MonoBehaviour
    {
        /// <summary>
        /// Alpha for perks above the vehicle's level; reached perks use 1.
        /// </summary>
        private const float FADED_PERK = 0.66f;
        
        [Inject] private BasePlayerDataService dataService;
        [Inject] private IEventTracker dispatcher;
        
        [SerializeField] private Color perkTitleColor;
        [SerializeField] private Color perkDescriptionColor;
        [SerializeField] private RawImage[] perkIcons;
        [SerializeField] private CanvasGroup[] perkGroups;
        [SerializeField] private Button[] buttons;

        // state
        private VehicleConfig selectedConfig;

        /// <summary>
        /// Awake
        /// </summary>
        private void Awake()
        {
            ServiceInjector.InjectInto(this);
            
            // Buttons 0, 1 and 2 map to the perks at levels 1, 5 and 9, matching perkIcons and
            // perkGroups by index.
            this.buttons[0].onClick.AddListener(OnPerk1Click);
            this.buttons[1].onClick.AddListener(OnPerk2Click);
            this.buttons[2].onClick.AddListener(OnPerk3Click);
        }

        /// <summary>
        /// UpdateView
        /// </summary>
        public void UpdateView()
        {
            // Stored for the click handlers. Calling UpdateView(config, level) directly changes
            // the icons but not this field, so clicks still describe the vehicle from the last
            // parameterless call.
            this.selectedConfig = this.dataService.PlayerData.CurrentSelectedVehicle;
            VehicleData vehicleData = this.dataService.PlayerData.VehicleCollection.Get(this.selectedConfig);
            
            UpdateView(this.selectedConfig, vehicleData.VehicleLevel);
        }

        public void UpdateView(VehicleConfig config, int level)
        {
            this.perkIcons[0].texture = config.GetPerkIcon(1);
            // At level 4, for example, the level-1 perk is fully opaque and the level-5 and
            // level-9 perks sit at 0.66.
            this.perkGroups[0].alpha = level < 1 ? FADED_PERK : 1;
                
            this.perkIcons[1].texture = config.GetPerkIcon(5);
            this.perkGroups[1].alpha = level < 5 ? FADED_PERK : 1;
                
            this.perkIcons[2].texture = config.GetPerkIcon(9);
            this.perkGroups[2].alpha = level < 9 ? FADED_PERK : 1;
        }

        /// <summary>
        /// OnPerk1Click
        /// </summary>
        private void OnPerk1Click()
        {
            OnPerkClick((RectTransform)this.buttons[0].transform, this.selectedConfig.GetPerk(1));
        }

        /// <summary>
        /// OnPerk2Click
        /// </summary>
        private void OnPerk2Click()
        {
            OnPerkClick((RectTransform)this.buttons[1].transform, this.selectedConfig.GetPerk(5));
        }

        /// <summary>
        /// OnPerk3Click
        /// </summary>
        private void OnPerk3Click()
        {
            OnPerkClick((RectTransform)this.buttons[2].transform, this.selectedConfig.GetPerk(9));
        }

        /// <summary>
        /// OnPerkClick
        /// </summary>
        private void OnPerkClick(RectTransform source, Perk perk)
        {
            // Rich text with the name in the title color, two spaces, then the description in the
            // description color; colors are written as RGBA hex, so white becomes FFFFFFFF.
            string description = "<color=#" + ColorUtility.ToHtmlStringRGBA(perkTitleColor) + ">" + perk.LocalizedName + "  " +
                                    "<color=#" + ColorUtility.ToHtmlStringRGBA(perkDescriptionColor) + ">" + perk.Description;
                                
                // The perk's ability supplies extra tooltip parameters derived from the perk
                // itself.
                this.dispatcher.Dispatch(this, new ToggleTooltipEvent(description, source,
                    perk.PerkAbility.TooltipParameters(perk)));
        }
    }
}
