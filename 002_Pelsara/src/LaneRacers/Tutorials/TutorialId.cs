/*
 * Tutorial identifiers whose explicit values don't follow declaration order. For example,
 * ClothingSelection is 31 yet sits between Clothing at 16 and SpinTokens at 17. None is 0, and the
 * values 1 to 11 are unused.
 */
namespace Pelsara.LaneRacers.Tutorials
{
	public enum TutorialId
	{
		None = 0,

		FirstRace = 12,
		SecondRace = 13,

		Cup = 14,
		CupHighlight = 15,
		CupChallenge = 34,

		Clothing = 16,
		ClothingSelection = 31,

		SpinTokens = 17,

		CarPreSkin = 18,
		CarPreUpgrade = 30,

		CarSkin = 19,
		CarUpgrade = 20,

		CarPostSkin = 32,
		CarPostUpgrade = 33,

		Shop = 21,

		Qualification = 22,
		FirstReward = 23,
		SecondReward = 24,
		ThirdReward = 25,
		FourthReward = 26,
		FifthReward = 27,
		SixthReward = 28,
		SeventhReward = 29,

		EightReward = 35,
		NinthReward = 36,

		BeerCupRequirement = 37
	}
}
