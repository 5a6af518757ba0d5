/*
 * Keeps a pool of item buttons under a content parent, fills them from a config-to-collectable
 * map, hides the surplus and orders them by the items' sort order. Buttons are reused by index
 * across UpdateView calls and created only when the map needs more; they forward clicks through
 * OnClickEvent. One selected config is highlighted across all buttons.
 */
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.UI.Widgets;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI
{
    public class UiCollectableContainer : MonoBehaviour
    {
        public event Action<ICollectableConfig, Collectable> OnClickEvent;

        [SerializeField]
        private RectTransform contentParent;

        [SerializeField]
        private UiCollectableItem buttonTemplate;

        [SerializeField]
        private bool useTextureCache = true;

        private ICollectableConfig selected;

        private List<UiCollectableItem> buttons;

        /// <summary>
        /// Passed to buttons only when useTextureCache is set, and emptied whenever the container
        /// is disabled.
        /// </summary>
        private SnapshotFixedCache cache = new SnapshotFixedCache();

        private void Awake()
        {
            buttons = new List<UiCollectableItem>();
            buttonTemplate.gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            cache.ClearAndDispose();
        }

        public void UpdateView(Dictionary<ICollectableConfig, Collectable> collectables)
        {
            int updatedButtons = 0;
            foreach(var pair in collectables)
            {
                // Cup reward items stay hidden until unlocked; for example, five entries with one
                // locked cup reward and six pooled buttons fill four buttons and hide the last
                // two.
                if (pair.Key.LevelLockType == LevelLockType.CupReward)
                {
                    if (pair.Value == null || pair.Value.State != CollectableState.Unlocked)
                    {
                        continue;
                    }
                }

                if (updatedButtons >= buttons.Count)
                {
                    InstantiateNewUiButton();
                }

                if (useTextureCache)
                {
                    buttons[updatedButtons].UpdateView(pair.Key, pair.Value, cache);
                }
                else
                {
                    buttons[updatedButtons].UpdateView(pair.Key, pair.Value, null);
                }
                
                buttons[updatedButtons].SetSelected(buttons[updatedButtons].CurrentConfig == selected);
                buttons[updatedButtons].gameObject.SetActive(true);
                updatedButtons++;
            }

            for(int i = updatedButtons; i < buttons.Count; ++i)
            {
                buttons[i].gameObject.SetActive(false);
            }

            SortButtons();
        }

        public void SetSelected(ICollectableConfig config)
        {
            selected = config;
            for (int i = 0; i < buttons.Count; ++i)
            {
                buttons[i].SetSelected(buttons[i].CurrentConfig == selected);
            }
        }

        private void InstantiateNewUiButton()
        {
            var button = Instantiate(buttonTemplate, contentParent);
            // Adds the container's handlers as they stand now; handlers subscribed to the
            // container later are not forwarded by this button.
            button.OnClickEvent += OnClickEvent;
            buttons.Add(button);
        }

        private void SortButtons()
        {
            // Uses the items' default comparison, then mirrors the list order in the hierarchy so
            // the layout follows it; GetUiCollectableItem indices refer to this sorted order.
            buttons.Sort();
            for(int i = 0; i < buttons.Count; ++i)
            {
                buttons[i].transform.SetSiblingIndex(i);
            }
        }

        public UiCollectableItem GetUiCollectableItem(int index)
        {
            return buttons[index];
        }
    }
}
