/*
 * Names the SnapshotSize to use for each kind of snapshot image, so callers asking for the same
 * kind always get the same size.
 */
namespace Pelsara.LaneRacers.Snapshots.Snapshots
{
    /// <summary>
    /// Static readonly fields, each mapping one kind of image to Tiny, Medium or Large.
    /// </summary>
    public static class SnapshotSizes
    {
        public static readonly SnapshotSize IngredientQualityType = SnapshotSize.Medium;
        public static readonly SnapshotSize IngredientQualityTypeIcon = SnapshotSize.Tiny;
        public static readonly SnapshotSize RewardBoxVisual = SnapshotSize.Large;
        public static readonly SnapshotSize Utensil = SnapshotSize.Large;
        public static readonly SnapshotSize DishIcon = SnapshotSize.Medium;
        public static readonly SnapshotSize ProductIcon = SnapshotSize.Medium;
        public static readonly SnapshotSize Package = SnapshotSize.Large;
        public static readonly SnapshotSize DishPresentation = SnapshotSize.Large;
        public static readonly SnapshotSize EnvironmentButton = SnapshotSize.Medium;
    }
}
