namespace Pelsara.LaneRacers.Metagame {
	/// <summary>
	/// Kinds of rewards: vehicles, items, currencies, chests, cards and spin tokens.
	/// </summary>
	public enum RewardTypes
	{
		Vehicle,
		CustomizationItem,
		SoftCurrency,
		Chest,
		HardCurrency,
		VehicleCard,
		VehicleSkinCard,
		VehicleTrailCard,
		SpinToken
	}
}
