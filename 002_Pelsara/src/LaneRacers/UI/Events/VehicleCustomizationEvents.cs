namespace Pelsara.LaneRacers.UI.Events
{
  using JetBrains.Annotations;
  using Pelsara.LaneRacers.Gameplay;
  using Pelsara.LaneRacers.Gameplay.Trail;

  /// <summary>
  /// Only groups the skin and trail events under one name and holds no state of its own.
  /// </summary>
  public class VehicleCustomizationEvents
  {
    public class UserChangedSkinEvent
    {
      /// <summary>
      /// Carries the vehicle config with the skin so listeners know which vehicle the change
      /// applies to.
      /// </summary>
      public UserChangedSkinEvent(VehicleConfig targetVehicleConfig, VehicleSkin targetVehicleSkin)
      {
        this.VehicleConfig = targetVehicleConfig;
        this.VehicleSkin = targetVehicleSkin;
      }

      [PublicAPI]
      public VehicleConfig VehicleConfig { get; private set; }

      /// <summary>
      /// The skin that has been selected to use.
      /// </summary>
      [PublicAPI]
      public VehicleSkin VehicleSkin { get; private set; }
    }

    public class UserChangedTrailEvent
    {
      /// <summary>
      /// Pairs the trail with its vehicle the same way the skin event does.
      /// </summary>
      public UserChangedTrailEvent(VehicleConfig targetVehicleConfig, TrailConfig targetTrailConfig)
      {
        this.VehicleConfig = targetVehicleConfig;
        this.TrailConfig = targetTrailConfig;
      }

      /// <summary>
      /// The associated vehicle config
      /// </summary>
      [PublicAPI]
      public VehicleConfig VehicleConfig { get; private set; }

      /// <summary>
      /// The trail that has been selected to use.
      /// </summary>
      [PublicAPI]
      public TrailConfig TrailConfig { get; private set; }
    }
  }
}
