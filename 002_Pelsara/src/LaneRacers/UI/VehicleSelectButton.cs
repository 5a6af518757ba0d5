/*
 * Adds vehicle-level widgets to the collectable list item. The locked state hides all of them. The
 * unlocked state picks between the upgrade marker, the level number and the max-level label from
 * the current vehicle data.
 */
namespace Pelsara.LaneRacers.UI
{
  using Pelsara.LaneRacers.Metagame;
  using Pelsara.LaneRacers.UI.Widgets;
  using TMPro;
  using UnityEngine;

  public class VehicleSelectButton : UiCollectableItem
  {
    [Header("Vehicle Specific")]
    [SerializeField] private TextMeshProUGUI levelText = null;
    [SerializeField] private TextMeshProUGUI maxLevelText = null;

    [SerializeField] private GameObject upgradeContainer;

    /// <summary>
    /// The as cast gives null for any collectable that is not VehicleData.
    /// </summary>
    private VehicleData VehicleData
    {
      get { return this.CurrentCollectable as VehicleData; }
    }

    #region Overrides of UiCollectableItem

    protected override void SetLockedState(ICollectableConfig config, Collectable collectable,
      SnapshotFixedCache textureCache)
    {
      base.SetLockedState(config, collectable, textureCache);

      // Disable stuff that only the unlocked state needs
      this.upgradeContainer.SetActive(false);
      this.levelText.gameObject.SetActive(false);
      this.maxLevelText.gameObject.SetActive(false);
    }

    protected override void SetUnlockedState(ICollectableConfig config, Collectable collectable,
      SnapshotFixedCache textureCache)
    {
      base.SetUnlockedState(config, collectable, textureCache);

      var vehicleData = this.VehicleData;
      // The upgrade marker and the level text exclude each other: enough duplicates shows the
      // marker, and otherwise the level number shows.
      this.upgradeContainer.SetActive(vehicleData.HasEnoughDuplicates());
      this.levelText.gameObject.SetActive(!vehicleData.HasEnoughDuplicates());

      // At max level the progress update and level text are skipped. The max-level label shows
      // instead, and the progress container is hidden.
      if (!vehicleData.IsMaxLevel())
      {
        this.UpdateProgress(config, collectable);

        this.levelText.text = vehicleData.VehicleLevel.ToString();
      }

      this.maxLevelText.gameObject.SetActive(vehicleData.IsMaxLevel());

      this.progressContainer.SetActive(!vehicleData.IsMaxLevel());
    }

    #endregion
  }
}
