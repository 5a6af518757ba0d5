/*
 * Opens the pause window when the pause button is clicked, or when the application reports a pause
 * while this widget is active. Both subscriptions are made in Awake and removed in OnDestroy.
 */
using Pelsara.Framework.Core;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Time;
using Pelsara.Framework.UserInterface;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Widgets
{
    public class PauseWidget : MonoBehaviour
    {
        [Inject] protected ITimeScaleController timeScaleController;
        [Inject] private IWindowService windowService;
        [SerializeField] private Button pauseButton;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
            pauseButton.onClick.AddListener(OnPauseClick);
            // The event is static, so the subscription must be removed in OnDestroy, or the
            // destroyed widget would keep receiving it.
            ApplicationServices.OnApplicationPauseEvent += OnApplicationPause;
        }

        private void OnDestroy()
        {
            pauseButton.onClick.RemoveListener(OnPauseClick);
            ApplicationServices.OnApplicationPauseEvent -= OnApplicationPause;
        }

        private void OnApplicationPause(bool isPaused)
        {
            if (!isActiveAndEnabled)
            {
                return;
            }

            // A resume notification (false) does nothing here.
            if (isPaused)
            {
                Pause();
            }
        }

        private void OnPauseClick()
        {
            Pause();
        }

        private void Pause()
        {
            windowService.Open(WindowID.PauseWindow);
        }
    }
}
