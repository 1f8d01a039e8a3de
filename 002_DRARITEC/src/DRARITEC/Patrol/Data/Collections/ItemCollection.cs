/*
 * Keeps one integer count per string id. Add either grows an existing count or creates the key.
 * Remove asks CanRemove first, then deletes the key once its count reaches exactly zero. A change
 * that goes through raises its specific event first and OnCollectionChanged after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Collections
{
    public class ItemCollection
    {
        public Dictionary<string, int> Dict;
        /// <summary>
        /// The events start with an empty handler, so they can be invoked without a null check even
        /// when nothing has subscribed.
        /// </summary>
        public event Action OnCollectionChanged = () => { };
        public event Action<string, int> OnAddElement = (x, q) => { };
        public event Action<string, int> OnRemoveElement = (x, q) => { };

        public int ItemCount { get { return Dict.Count; } }

        /// <summary>
        /// Pairs keys[i] with values[i], storing values as given. A repeated key makes
        /// Dictionary.Add throw, and a values array shorter than keys throws
        /// IndexOutOfRangeException.
        /// </summary>
        public ItemCollection([NotNull] string[] keys, [NotNull] int[] values)
        {
            Dict = new Dictionary<string, int>();
            for (int i = 0; i < keys.Length; i++)
                Dict.Add(keys[i], values[i]);
        }

        public bool Contains([NotNull] string id)
        {
            return Dict.ContainsKey(id);
        }

        public int GetQuantity([NotNull] string id)
        {
            if (!Dict.ContainsKey(id))
                return 0;
            return Dict[id];
        }

        public void Add([NotNull] string id, int quantity)
        {
            // Zero or negative amounts are dropped and raise no events.
            if (quantity <= 0)
                return;
            if (Dict.ContainsKey(id))
                Dict[id] += quantity;
            else
                Dict.Add(id, quantity);
            OnAddElement(id, quantity);
            OnCollectionChanged();
        }

        public IEnumerable<string> GetInventoryIdsExist()
        {
            // ToArray returns a snapshot, so callers may Add or Remove while iterating over it.
            return Dict.Keys.ToArray();
        }

        public bool CanRemove([NotNull] string id, int quantity)
        {
            if (quantity < 0)
                return false;
            // Removing nothing is always allowed. An absent id counts as 0, so a stored 2 against
            // a request of 3 gives false.
            if (quantity == 0)
                return true;
            var amount = 0;
            if (Dict.ContainsKey(id))
                amount = Dict[id];
            if (amount < quantity || amount == 0)
                return false;
            return true;
        }

        public void Remove([NotNull] string id, int quantity)
        {
            if (!CanRemove(id, quantity))
            {
                Debug.LogError("tried to remove element quatity that cant be removed");
                return;
            }
            var amount = 0;
            if (Dict.ContainsKey(id))
                amount = Dict[id];
            // Taking the whole count deletes the key, so Contains turns false and ItemCount drops.
            // For example, 5 minus 5 removes the id, while 5 minus 2 leaves 3.
            if (amount == quantity)
                Dict.Remove(id);
            else
                Dict[id] -= quantity;
            OnRemoveElement(id, quantity);
            OnCollectionChanged();
        }
    }
}
