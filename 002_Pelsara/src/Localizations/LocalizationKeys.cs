/*
 * Holds the text keys as static readonly LocalizationKey fields, each built from a string literal
 * by LocalizationKey's implicit conversion from string, so callers pass a field rather than
 * retyping the key text. The fields are set once, when the class is first used, and readonly stops
 * any caller from swapping one key for another. The members are sorted by name.
 */
namespace Pelsara.Localizations
{
    /// <summary>
    /// The keys the code reads by name. A key is named after its member: the first word (or the
    /// window's name) is the group, e.g. GeneralSoftCurrencyAmount is "General.SoftCurrencyAmount".
    /// Lookups ignore case.
    /// </summary>
    public static class LocalizationKeys
    {
        public static readonly LocalizationKey CarPaintJob = "Car.PaintJob";
        public static readonly LocalizationKey CarStatsBoost = "Car.StatsBoost";
        public static readonly LocalizationKey CarTrail = "Car.Trail";
        /// <summary>
        /// The zero-padded numbers are part of the key text and must be written the same way in the
        /// stored texts; the numbers here run 002, then 011 to 016.
        /// </summary>
        public static readonly LocalizationKey ChallengeDescription002 = "Challenge.Description002";
        public static readonly LocalizationKey ChallengeDescription011 = "Challenge.Description011";
        public static readonly LocalizationKey ChallengeDescription012 = "Challenge.Description012";
        public static readonly LocalizationKey ChallengeDescription013 = "Challenge.Description013";
        public static readonly LocalizationKey ChallengeDescription014 = "Challenge.Description014";
        public static readonly LocalizationKey ChallengeDescription015 = "Challenge.Description015";
        public static readonly LocalizationKey ChallengeDescription016 = "Challenge.Description016";
        public static readonly LocalizationKey CloudRestoreMessage = "Cloud.RestoreMessage";
        /// <summary>
        /// The group here is the two-word ConfirmPurchase, so the member name alone does not show
        /// where the group ends; the literal is what gets looked up.
        /// </summary>
        public static readonly LocalizationKey ConfirmPurchaseConfirm = "ConfirmPurchase.Confirm";
        public static readonly LocalizationKey ConfirmPurchaseMessage = "ConfirmPurchase.Message";
        /// <summary>
        /// These three keep Overview in the part after the dot, so their group is Cup, the same as
        /// for TimeLeft.
        /// </summary>
        public static readonly LocalizationKey CupOverviewCompleted = "Cup.OverviewCompleted";
        public static readonly LocalizationKey CupOverviewInProgress = "Cup.OverviewInProgress";
        public static readonly LocalizationKey CupOverviewLocked = "Cup.OverviewLocked";
        public static readonly LocalizationKey CupTimeLeft = "Cup.TimeLeft";
        public static readonly LocalizationKey GeneralHardCurrency = "General.HardCurrency";
        public static readonly LocalizationKey GeneralHardCurrencyAmount = "General.HardCurrencyAmount";
        public static readonly LocalizationKey GeneralLogin = "General.Login";
        public static readonly LocalizationKey GeneralLogout = "General.Logout";
        public static readonly LocalizationKey GeneralLootChest = "General.LootChest";
        public static readonly LocalizationKey GeneralSoftCurrency = "General.SoftCurrency";
        public static readonly LocalizationKey GeneralSoftCurrencyAmount = "General.SoftCurrencyAmount";
        public static readonly LocalizationKey GeneralSpinTokenMax = "General.SpinTokenMax";
        public static readonly LocalizationKey GeneralSpinTokens = "General.SpinTokens";
        /// <summary>
        /// Here the literal spells Spintokens with a lower-case t, while the General keys above
        /// spell SpinTokens; each key holds its own spelling.
        /// </summary>
        public static readonly LocalizationKey NotificationsSpintokensMessage = "Notifications.SpintokensMessage";
        public static readonly LocalizationKey NotificationsSpintokensTitle = "Notifications.SpintokensTitle";
        public static readonly LocalizationKey PodiumCompleteToPromote = "Podium.CompleteToPromote";
        public static readonly LocalizationKey PodiumLeaderboardPoints = "Podium.LeaderboardPoints";
        public static readonly LocalizationKey PodiumNumericLeagueDisplay = "Podium.NumericLeagueDisplay";
        public static readonly LocalizationKey PodiumPoints = "Podium.Points";
        public static readonly LocalizationKey PodiumPointsGoal = "Podium.PointsGoal";
        public static readonly LocalizationKey PodiumXPGain = "Podium.XPGain";
        public static readonly LocalizationKey RaceBullHit = "Race.BullHit";
        public static readonly LocalizationKey RaceFirstPlaceSuffix = "Race.FirstPlaceSuffix";
        public static readonly LocalizationKey RaceMaxSpeedBoost = "Race.MaxSpeedBoost";
        public static readonly LocalizationKey RaceOtherPlaceSuffix = "Race.OtherPlaceSuffix";
        public static readonly LocalizationKey RacePlayerHIt = "Race.PlayerHIt";
        public static readonly LocalizationKey RaceRocketHit = "Race.RocketHit";
        public static readonly LocalizationKey RaceSecondPlaceSuffix = "Race.SecondPlaceSuffix";
        public static readonly LocalizationKey RaceSlimeHit = "Race.SlimeHit";
        public static readonly LocalizationKey RaceSpeedBoost = "Race.SpeedBoost";
        public static readonly LocalizationKey RaceThirdPlaceSuffix = "Race.ThirdPlaceSuffix";
        public static readonly LocalizationKey RewardCarCard = "Reward.CarCard";
        public static readonly LocalizationKey RewardCardAmount = "Reward.CardAmount";
        public static readonly LocalizationKey RewardCustomizationItem = "Reward.CustomizationItem";
        public static readonly LocalizationKey RewardLevelRequirement = "Reward.LevelRequirement";
        public static readonly LocalizationKey RewardSkinCard = "Reward.SkinCard";
        public static readonly LocalizationKey RewardTrailCard = "Reward.TrailCard";
        public static readonly LocalizationKey RewardUnlockRequirement = "Reward.UnlockRequirement";
        public static readonly LocalizationKey RewardUpgradeProgress = "Reward.UpgradeProgress";
        public static readonly LocalizationKey ShopCards = "Shop.Cards";
        public static readonly LocalizationKey ShopExpireCountdown = "Shop.ExpireCountdown";
        public static readonly LocalizationKey ShopRefreshCountdown = "Shop.RefreshCountdown";
        public static readonly LocalizationKey ShopSpecialDeal = "Shop.SpecialDeal";
        public static readonly LocalizationKey ShopUpsellMessage = "Shop.UpsellMessage";
        /// <summary>
        /// TierProgress, a window's name, is the group here rather than the first word Tier, so the
        /// literal splits after TierProgress.
        /// </summary>
        public static readonly LocalizationKey TierProgressLockedTierTitle = "TierProgress.LockedTierTitle";
        public static readonly LocalizationKey TooltipBoost = "Tooltip.Boost";
        public static readonly LocalizationKey TooltipItemCustomSkin = "Tooltip.ItemCustomSkin";
        public static readonly LocalizationKey TooltipItemCustomTrail = "Tooltip.ItemCustomTrail";
        public static readonly LocalizationKey TooltipItemIncreaseStats = "Tooltip.ItemIncreaseStats";
        public static readonly LocalizationKey TooltipItemPerk = "Tooltip.ItemPerk";
        public static readonly LocalizationKey TooltipItemUngathered = "Tooltip.ItemUngathered";
        public static readonly LocalizationKey TooltipItemUnlockVehicleLevel = "Tooltip.ItemUnlockVehicleLevel";
        public static readonly LocalizationKey TooltipNitro = "Tooltip.Nitro";
        public static readonly LocalizationKey TooltipSpeed = "Tooltip.Speed";
        public static readonly LocalizationKey TutorialCupChallenge = "Tutorial.CupChallenge";
    }
}
