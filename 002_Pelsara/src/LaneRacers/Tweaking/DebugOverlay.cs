/*
 * Shows a text overlay with the player's current track name, the selected block challenge's
 * difficulty and the clamped difficulty index. It registers itself with the tweak panel and starts
 * inactive, so Update, and with it the text refresh, only runs after ToggleDebugOverlay turns it
 * on.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.TweakPanel;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Sheets;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.Tweaking
{
    public class DebugOverlay : MonoBehaviour
    {
        [Inject] private ITweakPanelService tweakService = default;
        [Inject] private RaceController raceController = default;
        [Inject] private BasePlayerDataService playerDataService = default;

        [SerializeField] private Text text = default;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
            tweakService.RegisterTweakableObject(this);
            gameObject.SetActive(false);
        }

        [TweakAction]
        private void ToggleDebugOverlay()
        {
            gameObject.SetActive(!gameObject.activeSelf);
        }

        private void Update()
        {
            // The text is rebuilt from scratch every frame while the overlay is active.
            StringBuilder stringBuilder = new StringBuilder();

            BlockTrack blockTrack = raceController.PlayerVehicle.PositionController.CurrentTrack;

            stringBuilder.AppendLine("Track Name: " + blockTrack.name);

            Block block = blockTrack.Block;

            // The difficulty line is left out when the block has no selected challenge.
            if (block.Challenges.SelectedChallenge != null)
            {
                stringBuilder.AppendLine("Block Diff: " + block.Challenges.SelectedChallenge.Difficulty);
            }

            int difficulty = playerDataService.PlayerData.Difficulty;
            // Keeps the index between 0 and two below the sheet's count; with 5 rows, a difficulty
            // of 7 shows 3 and -1 shows 0.
            int difficultyIndex = Mathf.Clamp(difficulty, 0, DifficultySheet.Instance.Count - 2);
            stringBuilder.AppendLine("Difficulty Index: " + difficultyIndex);

            text.text = stringBuilder.ToString();
        }
    }

}
