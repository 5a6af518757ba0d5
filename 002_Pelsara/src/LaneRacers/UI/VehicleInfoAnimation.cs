/*
 * Slides and fades a vehicle info panel in or out, depending on which window the window service
 * shows and on the global info toggle. Only the vehicle select window honours the toggle. The
 * upgrade window always opens the panel, and the menu and visuals windows close it. Opening and
 * closing share one DOTween sequence, and any running sequence is killed first. The open flag
 * turns repeated open or close calls into no-ops. OnWindowInitialized must run first, because it
 * injects the window service and subscribes both handlers.
 */
namespace Pelsara.LaneRacers.UI
{
  using DG.Tweening;
  using JetBrains.Annotations;
  using Pelsara.Framework.Core.ServiceLocator;
  using Pelsara.Framework.UserInterface;
  using UnityEngine;

  [PublicAPI]
  public class VehicleInfoAnimation : MonoBehaviour, IOnWindowInitialized
  {
    [Inject] private IWindowService windowService;
    [SerializeField] private Vector3 animationOffset;
    [SerializeField] private CanvasGroup canvasGroup;

    private Vector3 originalPosition;
    private bool open;
    private Sequence sequence;

    /// <summary>
    /// Holds the last value from the toggle button. It starts true, so the select window shows the
    /// info until the user turns it off.
    /// </summary>
    private bool openToggle = true;

    #region Interface

    public void OnWindowInitialized(Window window)
    {
      ServiceInjector.InjectInto(this);

      this.windowService.OnShowWindowEvent += this.OnWindowShowEvent;

      if (this.canvasGroup != null)
      {
        // The panel starts fully visible while open is still false, so the first OpenInfo still
        // builds its slide.
        this.canvasGroup.alpha = 1;
      }

      ToggleInfoButton.ToggleEvent += this.OnInfoTogglePressed;
    }

    #endregion

    private void OnDestroy()
    {
      if (this.windowService != null)
      {
        this.windowService.OnShowWindowEvent -= this.OnWindowShowEvent;
      }

      ToggleInfoButton.ToggleEvent -= this.OnInfoTogglePressed;
    }

    private void OnWindowShowEvent(IWindow window)
    {
      if (window.ID == WindowID.VehicleSelectWindow)
      {
        this.OpenVehicleSelectWindow();
      }
      else if (window.ID == WindowID.UpgradeVehicleWindow)
      {
        this.OpenVehicleUpgradeWindow();
      }
      else if (window.ID == WindowID.MenuWindow || window.ID == WindowID.VehicleVisualsWindow)
      {
        this.CloseInfo();
      }
    }

    private void OpenVehicleSelectWindow()
    {
      if (this.openToggle)
      {
        this.OpenInfo();
      }
      else
      {
        this.CloseInfo();
      }
    }

    private void OpenVehicleUpgradeWindow()
    {
      this.OpenInfo();
    }

    private void OnInfoTogglePressed(bool open)
    {
      this.openToggle = open;

      if (open)
      {
        this.OpenInfo();
      }
      else
      {
        this.CloseInfo();
      }
    }

    private void OpenInfo()
    {
      if (this.open)
      {
        return;
      }

      if (this.sequence != null)
      {
        this.sequence.Kill();
        this.sequence = null;
      }

      this.sequence = DOTween.Sequence();

      // The first open records the resting position and jumps the panel to the offset, so it can
      // slide back in. A resting position of exactly zero counts as unrecorded, so such a panel
      // repeats this jump on every open.
      if (this.originalPosition == default(Vector3))
      {
        this.originalPosition = this.transform.localPosition;
        this.transform.localPosition += this.animationOffset;
      }

      if (this.canvasGroup != null)
      {
        this.sequence.Join(this.canvasGroup.DOFade(1f, 0.2f));
      }

      this.sequence.Join(this.transform.DOLocalMove(this.originalPosition, 0.4f).SetEase(Ease.OutBack));

      this.open = true;
    }

    private void CloseInfo()
    {
      if (!this.open)
      {
        return;
      }

      if (this.sequence != null)
      {
        this.sequence.Kill();
        this.sequence = null;
      }

      this.sequence = DOTween.Sequence();

      if (this.canvasGroup != null)
      {
        this.sequence.Join(this.canvasGroup.DOFade(0f, 0.4f));
      }

      // Returns the panel to the same offset point that the first open slid in from.
      this.sequence.Join(this.transform.DOLocalMove(this.originalPosition + this.animationOffset, 0.4f));

      this.open = false;
    }
  }
}
