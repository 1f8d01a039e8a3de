/*
 * Keeps three sets of data for each decor type: which storage item is in each numbered slot, which
 * collectible is set for each slot, and how many slots the type has. The three dictionaries come
 * from the caller and are changed in place rather than copied. The setters first create a type's
 * inner dictionaries through CheckSlotDicsForType, and OnSlotsDataChanged is raised after the data
 * is touched. The getters return the live inner dictionaries.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Trade;
using UnityEngine;

namespace DRARITEC.Patrol.Customization
{
    public class AtticSlots : IAtticSlots
    {
        /// <summary>
        /// A no-op start lets every method raise the event without a subscriber check.
        /// </summary>
        private Action _onSlotsDataChanged = () => { };

        public event Action OnSlotsDataChanged
        {
            add { _onSlotsDataChanged += value; }
            remove { _onSlotsDataChanged -= value; }
        }

        /// <summary>
        /// Per type, this maps slot index to collectible item id; _slots maps slot index to storage
        /// id.
        /// </summary>
        private readonly Dictionary<DecorType, Dictionary<int, string>> _slotItemsSet;
        private readonly Dictionary<DecorType, Dictionary<int, string>> _slots;
        private readonly Dictionary<DecorType, int> _slotCounts;

        /// <summary>
        /// On any null argument it logs and returns without storing anything.
        /// </summary>
        public AtticSlots(Dictionary<DecorType, Dictionary<int, string>> slots,
                          Dictionary<DecorType, int> slotCounts,
                          Dictionary<DecorType, Dictionary<int, string>> slotItemSet)
        {
            if(slots == null || slotCounts == null || slotItemSet == null)
            {
                Debug.LogError("introduced data is null in AtticSlots");
                return;
            }
            // These loops only log; a null inner dictionary is still stored, and
            // CheckSlotDicsForType will not replace it because the key exists.
            foreach(var VARIABLE in slots.Values)
            {
                if(VARIABLE == null)
                {
                    Debug.LogError("introduced value in data is null in AtticSlots");
                }
            }
            foreach(var VARIABLE in slotItemSet.Values)
            {
                if(VARIABLE == null)
                {
                    Debug.LogError("introduced value in data is null in AtticSlots");
                }
            }
            _slots = slots;
            _slotCounts = slotCounts;
            _slotItemsSet = slotItemSet;
        }

        /// <summary>
        /// An unknown type yields 0 without adding an entry.
        /// </summary>
        public int GetSlotCountForType(DecorType type)
        {
            if(_slotCounts.ContainsKey(type)) return _slotCounts[type];
            return 0;
        }

        public void SetSlotCountForType(DecorType type, int count)
        {
            if(_slotCounts.ContainsKey(type))
            {
                _slotCounts[type] = count;
            }
            else
            {
                _slotCounts.Add(type, count);
            }
            CheckSlotDicsForType(type);
            // The keys are copied first because removing from a dictionary while enumerating it
            // throws. For example, lowering a count from 5 to 3 removes slots 3 and 4 from _slots;
            // collectibles in _slotItemsSet are left as they are.
            var keys = new List<int>(_slots[type].Keys);
            foreach(var key in keys)
            {
                if(key >= count)
                {
                    _slots[type].Remove(key);
                }
            }

            // This is raised even when the count did not change.
            _onSlotsDataChanged();
        }

        /// <summary>
        /// An empty id is logged and rejected; otherwise any id already in the slot is overwritten.
        /// </summary>
        public void SetStorageItemInSlot(DecorType type, int slotIndex, string storageId)
        {
            if(string.IsNullOrEmpty(storageId))
            {
                Debug.LogError("string is null or empty in arg storageId SetStorageItemInSlot");
                return;
            }
            CheckSlotDicsForType(type);
            if(_slots[type].ContainsKey(slotIndex))
            {
                _slots[type][slotIndex] = storageId;
            }
            else
            {
                _slots[type].Add(slotIndex, storageId);
            }

            _onSlotsDataChanged();
        }

        public void SetCollectibleInSlot(DecorType type, int slotIndex, string itemId)
        {
            // An empty id is ignored here without a log entry.
            if(string.IsNullOrEmpty(itemId)) return;

            CheckSlotDicsForType(type);
            // With a count of 3, lastIndex is 2, so only indices 0 to 2 are accepted; 3 or -1 is
            // logged and rejected.
            int lastIndex = _slotCounts[type] - 1;

            if(slotIndex > lastIndex || slotIndex < 0)
            {
                Debug.LogError("Slot index is wrong");
                return;
            }
            var presentItems = _slotItemsSet[type];
            if(presentItems.ContainsKey(slotIndex))
            {
                presentItems[slotIndex] = itemId;
            }
            else
            {
                presentItems.Add(slotIndex, itemId);
            }

            _onSlotsDataChanged();
        }

        /// <summary>
        /// The event fires only if a collectible was actually removed.
        /// </summary>
        public void ClearCollectibleForSlot(DecorType type, int slotIndex)
        {
            CheckSlotDicsForType(type);

            if(_slotItemsSet[type].ContainsKey(slotIndex))
            {
                _slotItemsSet[type].Remove(slotIndex);

                _onSlotsDataChanged();
            }
        }

        /// <summary>
        /// The caller gets the inner dictionary itself, so edits made through it change this state
        /// without raising OnSlotsDataChanged.
        /// </summary>
        public IDictionary<int, string> GetItemsInSlotsByType(DecorType type)
        {
            CheckSlotDicsForType(type);
            return _slots[type];
        }

        public IDictionary<int, string> GetCollectiblesInSlotsByType(DecorType type)
        {
            CheckSlotDicsForType(type);
            return _slotItemsSet[type];
        }

        /// <summary>
        /// Clears both the storage item and the collectible for the slot, without creating entries
        /// for unknown types, and raises the event at most once.
        /// </summary>
        public void RemoveItemFromSlot(DecorType type, int slotIndex)
        {
            bool isSmthChanged=false;
            if(_slots.ContainsKey(type) && _slots[type].ContainsKey(slotIndex))
            {
                _slots[type].Remove(slotIndex);
                isSmthChanged = true;
            }

            if(_slotItemsSet.ContainsKey(type) && _slotItemsSet[type].ContainsKey(slotIndex))
            {
                _slotItemsSet[type].Remove(slotIndex);
                isSmthChanged = true;
            }

            if(isSmthChanged) _onSlotsDataChanged();
        }

        /// <summary>
        /// Ensures a type has both inner dictionaries so callers can index _slots[type] and
        /// _slotItemsSet[type] directly.
        /// </summary>
        private void CheckSlotDicsForType(DecorType type)
        {
            if(!_slots.ContainsKey(type))
            {
                Dictionary<int, string> newItemIdDic = new Dictionary<int, string>(0);
                _slots.Add(type, newItemIdDic);
            }

            if(!_slotItemsSet.ContainsKey(type))
            {
                Dictionary<int, string> newItemDic = new Dictionary<int, string>(0);
                _slotItemsSet.Add(type, newItemDic);
            }
        }
    }
}
