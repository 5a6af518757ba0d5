/*
 * Runs the vehicle overview screen. On show it puts the player character into its customization
 * animation and shows its attachment. It then subscribes to new-vehicle, preview and hide-preview
 * events, opens the vehicle select window, refreshes both views and plays the customization
 * cinematic. On hide it releases the subscriptions, stops the cinematic and the animation, and
 * hides the attachment. Services are injected in Awake.
 */
namespace Pelsara.LaneRacers.UI
{
  using JetBrains.Annotations;
  using Pelsara.Framework.Core.ServiceLocator;
  using Pelsara.Framework.UserInterface;
  using Pelsara.LaneRacers.Cinematics;
  using Pelsara.LaneRacers.EventTracking;
  using Pelsara.LaneRacers.Events;
  using Pelsara.LaneRacers.Gameplay;
  using Pelsara.LaneRacers.Gameplay.Camera;
  using Pelsara.LaneRacers.Metagame;
  using Pelsara.LaneRacers.PlayerSaveData;
  using Pelsara.LaneRacers.Tutorials;
  using Pelsara.LaneRacers.UI.Events;
  using Pelsara.LaneRacers.UI.Generic;
  using UnityEngine;

  public class VehicleOverviewWindow : MonoBehaviour, IOnWindowShow, IOnWindowHide, IOnWindowShown
  {
    [Inject] private CameraController cameraController;
    [Inject] private IEventTracker dispatcher;
    [Inject] private RaceController raceController;
    [Inject] private IWindowService windowService;
    [Inject] private TutorialService tutorialService;
    [Inject] private BasePlayerDataService playerDataService;
    [Inject] private CinematicController cinematicController;

    [SerializeField] private VehicleSelectedView selectedView;
    [SerializeField] private VehicleSelectedPerks selectedPerkView;

    [SerializeField] private GameObject spawnEffectPrefab;

    private GameObject spawnEffect;

    #region Unity

    [PublicAPI]
    private void Awake()
    {
      ServiceInjector.InjectInto(this);
    }

    #endregion

    #region IOnWindowShow

    public void OnWindowShow()
    {
      this.raceController.PlayerCharacter.AnimationController.PlayVehicleCustomization();
      this.raceController.PlayerCharacter.AttachmentController.ShowAttachment();

      // These subscriptions are paired with ReleaseAll(this) in OnWindowHide.
      this.dispatcher.Listen<PlayerVehicleInitEvent>(this.OnNewPlayerVehicle);
      this.dispatcher.Listen<ShowUpgradePreviewEvent>(this.OnPreviewEvent);
      this.dispatcher.Listen<HideUpgradePreviewEvent>(this.OnHidePreviewEvent);

      this.windowService.Open(WindowID.VehicleSelectWindow, false);

      this.selectedView.UpdateView();
      this.selectedPerkView.UpdateView();

      // Play cinematic
      this.cinematicController.PlayCinematic(CinematicType.VehicleCustomization, null);
    }

    public void OnWindowShown()
    {
    }

    private void OnHidePreviewEvent(HideUpgradePreviewEvent data)
    {
      this.selectedView.DisableLevelPreview();
    }

    private void OnPreviewEvent(ShowUpgradePreviewEvent data)
    {
      // Clears any earlier preview first, so only the newly requested level is shown.
      this.selectedView.DisableLevelPreview();
      this.selectedView.ShowLevelPreview(data.PreviewLevel);
    }

    private void OnNewPlayerVehicle(PlayerVehicleInitEvent data)
    {
      this.selectedView.UpdateView();
      this.selectedPerkView.UpdateView();
      this.TriggerSpawnEffect(data.vehicle.transform.position);
    }

    private void TriggerSpawnEffect(Vector3 position)
    {
      // The prefab is deactivated before cloning, so the clone starts inactive. That single
      // instance is then reused for every later spawn.
      if (this.spawnEffect == null)
      {
        this.spawnEffectPrefab.SetActive(false);
        this.spawnEffect = Instantiate(this.spawnEffectPrefab);
      }

      // Turning the effect off and on again moves it and re-triggers whatever runs on enable, even
      // if it is still active from the last spawn.
      this.spawnEffect.SetActive(false);
      this.spawnEffect.transform.position = position;
      this.spawnEffect.SetActive(true);
    }

    #endregion

    #region IOnWindowHide

    public void OnWindowHide()
    {
      this.dispatcher.ReleaseAll(this);

      this.cinematicController.StopCinematic();
      this.raceController.PlayerCharacter.AnimationController.StopVehicleCustomization();
      this.raceController.PlayerCharacter.AttachmentController.HideAttachment();
    }

    #endregion
  }
}
