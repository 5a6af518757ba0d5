/*
 * Debug readout of the player's level, current XP, the next level's cumulative XP and the progress
 * percentage, rebuilt every frame while its object is active.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Sheets;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Widgets
{
    public class PlayerExperienceDebugWidget : MonoBehaviour
    {
        [Inject] private BasePlayerDataService playerDataService;

        [Inject] private PlayerLevelService playerLevelService;

        [SerializeField] private TextMeshProUGUI text;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
            // Starts hidden, so Update runs only after something else activates the object.
            gameObject.SetActive(false);
        }

        private void Update()
        {
            text.text = string.Format("Level: {0}\nCurrent XP:{1}\nNext level XP:{2}\nProgress: {3}%",
                playerDataService.PlayerData.PlayerLevel.Amount,
                 playerDataService.PlayerData.PlayerXp.Amount,
                XPLevelsAndRewardsSheet.GetNextLevelRecord().CulmulativeExperience,
                Mathf.Round(playerLevelService.PercentPlayerLevelProgress * 100.0f));
        }
    }
}
