/*
 * Cinematic sequences: finish, podium, menu, race start, customization screens and cup.
 */
namespace Pelsara.LaneRacers.Cinematics {
	public enum CinematicType
	{
		FinishCinematic,
		PodiumCinematic,
		MenuCinematic,
		StartRaceCinematic,
		VehicleCustomization,
		CharacterCustomization,
		ChooseCharacterCustomization,
		Cup
	}
}
