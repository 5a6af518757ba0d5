/*
 * Holds class items with integer weights and picks them at random in proportion to weight. Items
 * are kept sorted by descending weight, and totalWeight tracks the sum of the given weights. A
 * draw takes one number below that sum and walks the list, subtracting each weight, with a floor
 * of 1, until it falls inside one item's range. Set changes a weight by removing and re-adding,
 * which moves the item to its new sorted place.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pelsara.LaneRacers.Utility
{
    /// <summary>
    /// Immutable item-and-weight pair; only the constructor sets the fields.
    /// </summary>
    public struct WeightedItem<T> where T : class
    {
        private T item;
        private int weight;

        public WeightedItem(T item, int weight)
        {
            this.item = item;
            this.weight = weight;
        }

        public T Item
        {
            get
            {
                return item;
            }
        }

        public int Weight
        {
            get
            {
                return weight;
            }
        }
    }

    public class WeightedList<T> where T : class
    {
        /// <summary>
        /// Sum of the weights exactly as given. When weights mix zero and nonzero values,
        /// zero-weight items sort to the end beyond this range and can't be drawn. Example: weights
        /// 3 and 0 give rand 0–2, which always picks the first.
        /// </summary>
        private int totalWeight;
        private List<WeightedItem<T>> items = new List<WeightedItem<T>>();


        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        public int TotalWeight
        {
            get
            {
                return totalWeight;
            }
        }

        public T this[int index]
        {
            get
            {
                return items[index].Item;
            }
        }

        /// <summary>
        /// Random.Range excludes its max, so rand falls in 0..totalWeight-1. For example, weights 3
        /// and 1 give 0–3, where 0–2 pick the first and 3 the second. With all weights zero, each
        /// item gets one value. An empty list returns null.
        /// </summary>
        public T SelectRandom()
        {
            var randRange = totalWeight == 0 ? items.Count : totalWeight;
            var rand = Random.Range(0, randRange);
            for (int i = 0; i < items.Count; i++)
            {
                if (rand < Mathf.Max(1, items[i].Weight))
                {
                    var tmp = items[i];
                    return tmp.Item;
                }
                else
                {
                    rand -= Mathf.Max(1, items[i].Weight);
                }

            }

            return null;
        }

        /// <summary>
        /// Each slot takes its own draw. If the hit item is already chosen, rand goes negative and
        /// the slot takes the next unchosen item in the list. Example: A(3), B(1), second draw 0
        /// hits A, rand becomes -3, and B is taken. A slot stays null when the hit and all later
        /// items are already chosen, or when amount exceeds Count.
        /// </summary>
        public T[] SelectMultipleRandom(int amount)
        {
            var itemsToReturn = new T[amount];

            for (int j = 0; j < amount; j++)
            {
                var randRange = totalWeight == 0 ? items.Count : totalWeight;
                var rand = Random.Range(0, randRange);
                for (int i = 0; i < items.Count; i++)
                {
                    if (rand < Mathf.Max(1, items[i].Weight))
                    {
                        if (!itemsToReturn.Contains(items[i].Item))
                        {
                            itemsToReturn[j] = items[i].Item;
                            break;
                        }
                    }
                    rand -= Mathf.Max(1, items[i].Weight);
                }
            }

            return itemsToReturn;
        }

        /// <summary>
        /// An empty list takes the item directly; otherwise Insert finds its sorted position.
        /// </summary>
        public void Add(T item, int weight)
        {
            if (items.Count == 0)
            {
                totalWeight += weight;
                items.Add(new WeightedItem<T>(item, weight));
            }
            else
            {
                Insert(item, weight);
            }
        }

        /// <summary>
        /// Scans from the end and inserts after the last item whose weight is at least the new one,
        /// so equal weights keep insertion order. Example: weights [5,3,1] with a new 3 give
        /// [5,3,3,1], while a new 6 goes to index 0.
        /// </summary>
        private void Insert(T item, int weight)
        {
            for (int i = items.Count; i > 0; i--)
            {
                if (weight <= items[i - 1].Weight)
                {
                    Insert(i, item, weight);
                    return;
                }
            }

            Insert(0, item, weight);
        }

        private void Insert(int index, T item, int weight)
        {
            totalWeight += weight;
            if (index == items.Count)
            {
                items.Add(new WeightedItem<T>(item, weight));
            }
            else
            {
                items.Insert(index, new WeightedItem<T>(item, weight));
            }
        }

        /// <summary>
        /// Returns false, adding nothing, when the item is absent.
        /// </summary>
        public bool Set(T item, int weight)
        {
            if (Remove(item))
            {
                Add(item, weight);
                return true;
            }

            return false;
        }

        public void Clear()
        {
            items.Clear();
            totalWeight = 0;
        }

        /// <summary>
        /// == on a class-constrained generic compares references, so an equal but distinct object
        /// isn't found, here and in Remove and IndexOf.
        /// </summary>
        public bool Contains(T item)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Item == item)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes only the first matching entry and subtracts its weight from the total.
        /// </summary>
        public bool Remove(T item)
        {
            for (int i = 0; i < items.Count; i++)
            {
                var x = items[i];
                if (x.Item == item)
                {
                    totalWeight -= items[i].Weight;
                    items.RemoveAt(i);
                    return true;
                }
            }

            return false;
        }

        public int IndexOf(T item)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Item == item)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
