/*
 * A button that shows a NavigationWindowID's icon and name and opens that item's window when
 * clicked. It is initialized either with an item passed by a dictionary GUI or with its serialized
 * windowID.
 */
using Pelsara.LaneRacers.Snapshots.UI.Windows;
using Pelsara.LaneRacers.UI.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.MainMenu
{
    public class WindowButtonGUI : MonoBehaviour, IItemGUI<NavigationWindowID>
    {
        [SerializeField]
        private Image iconImage;
        [SerializeField]
        private TextMeshProUGUI nameText;
        [SerializeField]
        private ButtonBehaviour button;
        [SerializeField]
        private NavigationWindowID windowID;

        public NavigationWindowID WindowID { get { return this.windowID; } }

        public void Initialize(NavigationWindowID targetItem)
        {
            this.windowID = targetItem;

            this.iconImage.sprite = this.windowID.IconSprite;
            this.nameText.text = this.windowID.WindowName;

            // Each call adds another click handler and OnDestroy removes one, so calling it once
            // per instance keeps one open per click.
            this.button.OnClickEvent += OnPointerDown;
        }

        private void OnDestroy()
        {
            this.button.OnClickEvent -= OnPointerDown;
        }

        private void OnPointerDown()
        {
            this.windowID.GetWindow().Open();
        }

        /// <summary>
        /// Uses the windowID assigned on the serialized field.
        /// </summary>
        public void Initialize()
        {
            this.Initialize(this.windowID);
        }
    }

}
