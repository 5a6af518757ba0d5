/*
 * While the window is visible, plays the character customization cinematic and the player
 * character's jump-in animation; on hide, it refreshes the player vehicle's visuals and stops the
 * cinematic, using services injected in Awake.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Cinematics;
using Pelsara.LaneRacers.Gameplay;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
	public class CharacterOverviewWindow : MonoBehaviour, IOnWindowShow, IOnWindowHide
	{
		[Inject] private RaceController raceController;
		[Inject] private CinematicController cinematicController;

		private void Awake()
		{
			ServiceInjector.InjectInto(this);
		}

		public void OnWindowShow()
		{
			cinematicController.PlayCinematic(CinematicType.CharacterCustomization, null);
			raceController.PlayerCharacter.AnimationController.PlayJumpInScreen();
		}

		public void OnWindowHide()
		{
			raceController.PlayerVehicle.VisualsController.Refresh();
			cinematicController.StopCinematic();
		}
	}
}
