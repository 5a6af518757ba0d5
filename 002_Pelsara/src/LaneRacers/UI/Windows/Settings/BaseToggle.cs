/*
 * A base class for settings toggles: subclasses define how the view reads its state and what a
 * value change does. Services are injected at window initialization. Each show refreshes the
 * toggle from state first and subscribes afterwards, so setting isOn in UpdateView before the
 * first subscription does not reach OnToggleValueChanged. The listener is removed when the object
 * is destroyed.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.UI.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Windows.Settings
{
    public abstract class BaseToggle : MonoBehaviour, IOnWindowInitialized, IOnWindowShow
    {
        [SerializeField] private GenericToggleSubPrefab toggleSubPrefab = null;

        protected Toggle toggle { get { return toggleSubPrefab.Instance.Toggle; } }

        protected virtual void OnDestroy()
        {
            // Both the sub-prefab and its instance are checked, because either can be absent here.
            if (toggleSubPrefab != null && toggleSubPrefab.Instance != null)
            {
                toggleSubPrefab.Instance.Toggle.onValueChanged.RemoveListener(OnToggleValueChanged);
            }
        }

        protected abstract void OnToggleValueChanged(bool isOn);
        protected abstract void UpdateView();

        void IOnWindowShow.OnWindowShow()
        {
            UpdateView();
            if (toggleSubPrefab != null && toggleSubPrefab.Instance != null)
            {
                toggleSubPrefab.Instance.Toggle.onValueChanged.AddListener(OnToggleValueChanged);
            }
        }

        void IOnWindowInitialized.OnWindowInitialized(Framework.UserInterface.Window window)
        {
            ServiceInjector.InjectInto(this);
        }
    }
}
