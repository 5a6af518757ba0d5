/*
 * Generic list of pooled item GUIs, one per ID. AddItem clones the template from SimplePool,
 * parents the clone beside the template, initializes it with its ID and stores it in the
 * dictionary. The template itself is kept hidden. Populate clears and refills the list, and Clear
 * despawns every item, which also happens when this list is itself despawned. AnimateIn and
 * AnimateOut scale items with a staggered DOTween delay. When autoAnimateOnShow is set, items are
 * added inactive and each window show animates them in. Subclasses can change spawning, parenting,
 * visibility and which items animate.
 */
using Pelsara.Framework.Attributes;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.UI.Generic;
using Pelsara.Pooling;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

namespace Pelsara.LaneRacers.UI.Generic
{
    public class ItemDictionaryGUI<TItemIDType, TItemGUI> :
        MonoBehaviour,
        IOnWindowInitialized,
        IOnDespawn,
        IOnWindowShow
        where TItemGUI : Component, IItemGUI<TItemIDType>
    {
        const float DEFAULT_ANIMATION_DURATION = 0.5f;
        const float DEFAULT_DELAY_BETWEEN_ITEMS = 0.1f;
		const Ease DEFAULT_ANIMATION_EASE = Ease.OutBack;

        const float DEFAULT_OUT_ANIMATION_DURATION = 0.3f;
        const float DEFAULT_OUT_DELAY_BETWEEN_ITEMS = 0.05f;
		const Ease DEFAULT_OUT_ANIMATION_EASE = Ease.InBack;

        /// <summary>
        /// One GUI per ID. Its enumeration order decides the stagger order in AnimateIn and
        /// AnimateOut.
        /// </summary>
        protected readonly Dictionary<TItemIDType, TItemGUI> items = new Dictionary<TItemIDType, TItemGUI>();

        [SerializeField]
        protected TItemGUI itemTemplate;

        [Header("Animation")]
        [SerializeField]
        private bool autoAnimateOnShow;

        [SerializeField]
        [FormerlySerializedAs("customAnimation")]
        private bool useCustomAnimation = false;

        /// <summary>
        /// These inspector values take effect only when useCustomAnimation is on. Otherwise the
        /// constants above are used.
        /// </summary>
        [Header("Animation"), SerializeField, HideIf("useCustomAnimation", false)]
        private float delayBetweenItems = DEFAULT_DELAY_BETWEEN_ITEMS;
        [SerializeField, HideIf("useCustomAnimation", false)]
        [FormerlySerializedAs("animationTime")]
        private float animationDuration = DEFAULT_ANIMATION_DURATION;
        [SerializeField, HideIf("useCustomAnimation", false)]
        private Ease animationEase = DEFAULT_ANIMATION_EASE;

        [SerializeField, HideIf("useCustomAnimation", false)]
        private float delayBetweenItemsOut = DEFAULT_OUT_DELAY_BETWEEN_ITEMS;
        /// <summary>
        /// This field and animationDuration both migrate from the same former name, so old data
        /// fills both with the same value.
        /// </summary>
        [SerializeField, HideIf("useCustomAnimation", false)]
        [FormerlySerializedAs("animationTime")]
        private float animationDurationOut = DEFAULT_OUT_ANIMATION_DURATION;
        [SerializeField, HideIf("useCustomAnimation", false)]
        private Ease animationEaseOut = DEFAULT_OUT_ANIMATION_EASE;

        #region Public Properties
        public TItemGUI LastClickedGUI { get; private set; }
        public Dictionary<TItemIDType, TItemGUI> Items
        {
            get
            {
                return items;
            }
        }

        public int Count
        {
            get
            {
                return Items.Count;
            }
        }
        #endregion 

        public void ShowAll()
        {
            foreach (TItemGUI item in Items.Values)
            {
                item.gameObject.SetActive(true);
            }
        }

        public void HideAll()
        {
            foreach (TItemGUI item in Items.Values)
            {
                item.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Example: with autoAnimateOnShow on, the item always starts inactive and waits for
        /// AnimateIn. With it off, an item whose CanShow is false also starts inactive even if
        /// activated is true. Adding an ID that already exists despawns the old GUI, and the new
        /// one replaces it in the dictionary.
        /// </summary>
        public virtual TItemGUI AddItem(TItemIDType itemId, bool activated = true)
        {
            if (autoAnimateOnShow)
            {
                activated = false;
            }

            // if item already exists, delete the old one
            if (items.ContainsKey(itemId))
            {
                var existingItem = items[itemId];
                SimplePool.Despawn(existingItem.gameObject);
            }

            var item = this.SpawnItem(itemId);
            this.SetItemParent(item);
            // The item is initialized after parenting, so it is already in the hierarchy when
            // Initialize runs.
            item.Initialize(itemId);

            if (!this.CanShow(item))
            {
                activated = false;
            }

            item.gameObject.SetActive(activated);
            this.AddItemToDictionary(itemId, item);

            return item;
        }

        protected virtual void AddItemToDictionary(TItemIDType itemID, TItemGUI item)
        {
            this.items[itemID] = item;
        }

        public virtual void AnimateIn(params TItemGUI[] additionalItems)
        {
            // index counts only animated items and sets their delay. visibleIndex counts every
            // shown item and goes to CanAnimateIn. Example: A animates, B cannot, C animates. A
            // gets delay 0 and C gets delay 0.1 (one step), while C's visibleIndex is 2.
            var index = 0;
            var visibleIndex = 0;

            foreach(var itemGUI in this.Items.Values)
            {
                if (this.CanShow(itemGUI))
                {
                    if (this.CanAnimateIn(itemGUI, visibleIndex))
                    {
                        this.AnimateIn(itemGUI, index);
                        index++;
                    }
                    else
                    {
                        // If we can not animate in, we activate the item without animation right away.
                        itemGUI.gameObject.SetActive(true);
                        itemGUI.transform.localScale = Vector3.one;
                    }

                    visibleIndex++;
                }
            }

            // The extra items continue both counters from where the dictionary items stopped, so
            // the stagger runs on across them.
            for(var i = 0; i < additionalItems.Length; ++i)
            {
                var itemGUI = additionalItems[i];
                if (this.CanShow(itemGUI))
                {
                    if (this.CanAnimateIn(itemGUI, visibleIndex))
                    {
                        this.AnimateIn(itemGUI, index);
                        index++;
                    }
                    else
                    {
                        // If we can not animate in, we activate the item without animation right away.
                        itemGUI.gameObject.SetActive(true);
                        itemGUI.transform.localScale = Vector3.one;
                    }

                    visibleIndex++;
                }
            }
        }

        protected void AnimateIn(TItemGUI itemGUI, int index)
        {
            var animationDurationTemp = DEFAULT_ANIMATION_DURATION;
            var animationEaseTemp = DEFAULT_ANIMATION_EASE;
            var delayBetweenItemsTemp = DEFAULT_DELAY_BETWEEN_ITEMS;
            if (this.useCustomAnimation)
            {
                animationDurationTemp = this.animationDuration;
                animationEaseTemp = this.animationEase;
                delayBetweenItemsTemp = this.delayBetweenItems;
            }

            // Scale goes to zero before activation, so the item never flashes at full size for a
            // frame.
            itemGUI.transform.localScale = Vector3.zero;
            itemGUI.gameObject.SetActive(true);

            // With the defaults, the item at index 4 waits 4 × 0.1 = 0.4 s, then grows over 0.5 s
            // with OutBack.
            itemGUI.transform.DOScale(1f, animationDurationTemp)
                .SetEase(animationEaseTemp)
                .SetDelay(index * delayBetweenItemsTemp);
        }

        /// <summary>
        /// Unlike AnimateIn, this ignores CanShow and handles every item. Animated items end at
        /// scale zero but stay active, and only items refused by CanAnimateOut are deactivated.
        /// </summary>
        public virtual void AnimateOut(params TItemGUI[] additionalItems)
        {
            var index = 0;
            var visibleIndex = 0;

            foreach (var itemGUI in this.Items.Values)
            {
                if (this.CanAnimateOut(itemGUI, visibleIndex))
                {
                    this.AnimateOut(itemGUI, index);
                    index++;
                }
                else
                {
                    itemGUI.gameObject.SetActive(false);
                    itemGUI.transform.localScale = Vector3.zero;
                }

                visibleIndex++;
            }

            for (var i = 0; i < additionalItems.Length; ++i)
            {
                var itemGUI = additionalItems[i];
                if (this.CanAnimateOut(itemGUI, visibleIndex))
                {
                    this.AnimateOut(itemGUI, index);
                    index++;
                }
                else
                {
                    itemGUI.gameObject.SetActive(false);
                    itemGUI.transform.localScale = Vector3.zero;
                }

                visibleIndex++;
            }
        }

        protected void AnimateOut(TItemGUI itemGUI, int index)
        {
            var animationDurationTemp = DEFAULT_OUT_ANIMATION_DURATION;
            var animationEaseTemp = DEFAULT_OUT_ANIMATION_EASE;
            var delayBetweenItemsTemp = DEFAULT_OUT_DELAY_BETWEEN_ITEMS;
            if (this.useCustomAnimation)
            {
                animationDurationTemp = this.animationDurationOut;
                animationEaseTemp = this.animationEaseOut;
                delayBetweenItemsTemp = this.delayBetweenItemsOut;
            }
            // Starts from full scale, so the shrink always runs from 1 even if the item was
            // part-way through growing.
            itemGUI.transform.localScale = Vector3.one;

            // With the defaults, index 2 waits 0.1 s, then shrinks over 0.3 s with InBack.
            itemGUI.transform.DOScale(0f, animationDurationTemp)
                .SetEase(animationEaseTemp)
                .SetDelay(index * delayBetweenItemsTemp);
        }

        protected virtual bool CanAnimateIn(TItemGUI itemGUI, int index)
        {
            return true;
        }

        protected virtual bool CanAnimateOut(TItemGUI itemGUI, int index)
        {
            return true;
        }

        protected virtual TItemGUI SpawnItem(TItemIDType itemId)
        {
            // The pooled object is a copy of the template's GameObject, so the template must carry
            // a TItemGUI component.
            GameObject itemGUIGO = SimplePool.Spawn(this.itemTemplate.gameObject);
            TItemGUI itemGUI = itemGUIGO.GetComponent<TItemGUI>();
            return itemGUI;
        }

        protected virtual void SetItemParent(TItemGUI item)
        {
            // Passing false keeps the prefab's local position and scale, so items sit under the
            // template's parent the same way the template does.
            item.transform.SetParent(itemTemplate.transform.parent, false);
        }

        /// <summary>
        /// Returns false and does nothing when the ID is absent. Otherwise it despawns the GUI and
        /// removes its entry.
        /// </summary>
        protected bool RemoveItem(TItemIDType itemId)
        {
            if (!items.ContainsKey(itemId))
            {
                return false;
            }

            TItemGUI itemGUI = items[itemId];
            SimplePool.Despawn(itemGUI.gameObject);
            items.Remove(itemId);

            return true;
        }

        /// <summary>
        /// Replaces the whole list. Items are added in the collection's order, and an empty
        /// collection just leaves the list cleared.
        /// </summary>
        public virtual void Populate(IList<TItemIDType> collection, bool activated = true)
        {
            Clear();
            for (int i = 0; i < collection.Count; i++)
            {
                var upgradeID = collection[i];
                this.AddItem(upgradeID, activated);
            }
        }

        public virtual void Clear()
        {
            // Hides the template on every clear, so it never shows among the spawned items.
            DisableTemplate();

            foreach (TItemGUI item in items.Values)
            {
                SimplePool.Despawn(item.gameObject);
            }

            items.Clear();
        }

        private void DisableTemplate()
        {
            // A missing template is tolerated here, but SpawnItem and SetItemParent still need
            // one.
            if (itemTemplate == null)
            {
                return;
            }

            itemTemplate.gameObject.SetActive(false);
        }

        #region IOnWindowInitialized
        public virtual void OnWindowInitialized(Window window)
        {
            DisableTemplate();
        }
        #endregion

        #region IOnDespawn implementation
        /// <summary>
        /// When this list itself goes back to the pool, its items are despawned with it.
        /// </summary>
        void IOnDespawn.OnDespawn()
        {
            this.Clear();
        }
        #endregion

        #region IOnWindowShow implementation
        public virtual void OnWindowShow()
        {
            // AddItem keeps items inactive in this mode, so this call is what makes them appear.
            if (autoAnimateOnShow)
            {
                AnimateIn();
            }
        }
        #endregion

        protected virtual bool CanShow(TItemGUI itemGUI)
        {
            // Items that do not implement IOptionalItemGUI are always shown. Optional ones decide
            // through their CanShow property.
            IOptionalItemGUI<TItemIDType> optional = itemGUI as IOptionalItemGUI<TItemIDType>;
            return optional == null || optional.CanShow;
        }
    }
}
