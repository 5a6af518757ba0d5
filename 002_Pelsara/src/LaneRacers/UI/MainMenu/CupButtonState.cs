/*
 * Reflects the saved cup state on a menu button each time its window is shown, disabling it and
 * showing the matching overlay when the cup is locked or completed.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Extensions;
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;
using UnityEngine.UI;
using Pelsara.LaneRacers.Metagame.Cups;

namespace Pelsara.LaneRacers.UI.MainMenu
{
	public class CupButtonState : MonoBehaviour, IOnWindowShow
	{
		[SerializeField]
		private Button button;
		[SerializeField]
		private GameObject lockedState;
		[SerializeField]
		private GameObject completedState;

		[Inject]
		private BasePlayerDataService playerDataService;

		private void Awake()
		{
			ServiceInjector.InjectInto(this);
		}

		private void UpdateUi()
		{
			var locked = this.playerDataService.PlayerData.CupData.State == CupStates.Locked;
			var completed = this.playerDataService.PlayerData.CupData.State == CupStates.Completed;

			// Only a cup that is neither locked nor completed leaves the button clickable, with
			// both overlays off.
			this.button.interactable = !locked && !completed;
			this.lockedState.SetActive(locked);
			this.completedState.SetActive(completed);
		}

		public void OnWindowShow()
		{
			this.UpdateUi();
		}
	}
}
