/*
 * Wraps an ItemCollection with a limit on how many distinct ids, or stacks, it may hold; the
 * quantity within a stack is unbounded. Change events are forwarded straight to the inner
 * collection, so handlers fire in its order: the specific event, then OnCollectionChanged. The
 * inner collection and the capacity are marked for Newtonsoft.Json serialization. Add only warns
 * when the limit is hit, and SpecialAdd skips the check altogether.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Collections
{
    [Serializable]
    public class LimitedItemCollection : ILimitedItemCollection
    {
        [JsonProperty] public ItemCollection _itemCollection;
        [JsonProperty] private int _capacity;
        
        /// <summary>
        /// These accessors attach handlers to the current _itemCollection instance, so a handler
        /// stays with that instance if the field is later replaced.
        /// </summary>
        public event Action OnCollectionChanged { add { _itemCollection.OnCollectionChanged += value; } remove { _itemCollection.OnCollectionChanged -= value; } }
        public event Action<string, int> OnAddElement { add { _itemCollection.OnAddElement += value; } remove  {_itemCollection.OnAddElement -= value; } }
        public event Action<string, int> OnRemoveElement { add { _itemCollection.OnRemoveElement += value; } remove  {_itemCollection.OnRemoveElement -= value; } }
        /// <summary>
        /// OnCapacityChanged is the one event this class raises itself.
        /// </summary>
        public event Action OnCapacityChanged = () => { };

        public int StacksCount { get { return _itemCollection.ItemCount; } }
        public int Capacity { get { return _capacity; }
            set
            {
                // Negative values are ignored without an event. Any other value, even an unchanged
                // one, raises OnCapacityChanged.
                if (value < 0)
                    return;
                _capacity = value;
                OnCapacityChanged();
            }
        }

        /// <summary>
        /// The capacity is assigned directly, so OnCapacityChanged does not fire here, and the
        /// starting stacks are not checked against it.
        /// </summary>
        public LimitedItemCollection(int currentCapacity, [NotNull] string[] keys, [NotNull] int[] values)
        {
            _capacity = currentCapacity;
            _itemCollection = new ItemCollection(keys, values);
        }

        public IEnumerable<string> GetInventoryIdsExist()
        {
            return _itemCollection.GetInventoryIdsExist();
        }

        public bool Contains(string id)
        {
            return _itemCollection.Contains(id);
        }

        public int GetQuantity(string id)
        {
            return _itemCollection.GetQuantity(id);
        }
        
        public void SpecialAdd([NotNull] string id, int quantity)
        {
            _itemCollection.Add(id, quantity);
        }

        public void Add([NotNull] string id, int quantity)
        {
            // When the collection is full, this only logs a warning and still adds, so StacksCount
            // can end up above Capacity.
            if(!CanAdd(id))
                Debug.LogWarning("trying to add item in full collection");
            _itemCollection.Add(id, quantity);
        }

        public bool CanAdd([NotNull] string id)
        {
            // An id already present only grows its stack, so it always fits. A new id needs a free
            // stack; for example, Capacity 3 with 3 stacks rejects a new id.
            var contains = _itemCollection.Contains(id);
            if (contains)
                return true;
            if (_itemCollection.ItemCount < _capacity)
                return true;
            return false;
        }

        public bool CanRemove([NotNull] string id, int quantity)
        {
            return _itemCollection.CanRemove(id, quantity);
        }

        public void Remove([NotNull] string id, int quantity)
        {
            _itemCollection.Remove(id, quantity);
        }

        public bool HasRequirements([NotNull] string[] names, [NotNull] int[] quantities)
        {
            // Null or mismatched arrays fail with an error log.
            if (names == null || quantities == null)
            {
                Debug.LogError("HasRequirements() error, arg is null");
                return false;
            }
            
            if (names.Length != quantities.Length)
            {
                Debug.LogError("HasRequirements() error, array args unsync");
                return false;
            }
            
            // An empty requirement list counts as met.
            if (names.Length == 0 || quantities.Length == 0)
            {
                Debug.LogWarning("HasRequirements() warning, arg lenght is 0");
                return true;
            }
            
            // Each pair is checked on its own against the current count, with absent ids reading
            // 0. Repeated names are not summed, so names [a, a] with quantities [2, 2] pass when a
            // holds 2.
            for (var i = 0; i < names.Length; i++)
            {
                var name = names[i];
                var quantity = quantities[i];
                var existCount = _itemCollection.GetQuantity(name);
                if (existCount < quantity)
                    return false;
            }

            return true;
        }
    }
}
