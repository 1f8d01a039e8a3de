/*
 * Holds the current attic slots and storage, checks slot writes, and reports any change from
 * either source through one event. SetAtticData must run before the other members, since they use
 * the stored slots and storage directly. It moves the event subscriptions from the old sources to
 * the new ones and then raises OnAtticDataChanged. Read-only mode blocks placing storage items and
 * changing marks, while collectible placement, removals and delivery skips still go through.
 */
namespace DRARITEC.Patrol.Customization
{
    using DRARITEC.Patrol.TimeManagement;
    using DRARITEC.Patrol.Trade;
    using global::System;
    using global::System.Collections.Generic;
    using UnityDI;
    using UnityEngine;

    public class AtticMediator : IDependent, IAtticMediator
    {
        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { get; set; }

        public event global::System.Action OnAtticDataChanged = () => { };

        private IAtticSlots _slots;
        private IStorage _storage;
        private bool _isReadOnlyMode;

        public IEnumerable<ICustStorageItem> CurrentStorage => _storage.StorageItems;
        public bool IsReadOnlyMode => _isReadOnlyMode;

        public void OnInjected()
        {

        }

        public void SetAtticData(bool readOnlyMode, IAtticSlots slots, IStorage storage)
        {
            // Old subscriptions are removed before the null check, so a rejected call leaves the
            // old sources in place but no longer forwarding their events.
            if(_storage != null)
                _storage.ItemsChanged -= EventListener;
            if(_slots != null)
                _slots.OnSlotsDataChanged -= EventListener;

            if (slots == null || storage == null)
            {
                Debug.LogError("SetAtticData arg is null");
                return;
            }

            _slots = slots;
            _storage = storage;
            _isReadOnlyMode = readOnlyMode;
            _storage.ItemsChanged += EventListener;
            _slots.OnSlotsDataChanged += EventListener;
            // Raised once straight away so that listeners refresh for the new data.
            OnAtticDataChanged();
        }

        public IEnumerable<KeyValuePair<int, string>> CurrentSlotsByDecorType(DecorType type)
        {
            return _slots.GetItemsInSlotsByType(type);
        }
        public IEnumerable<KeyValuePair<int, string>> CurrentSlotCollectiblesByDecorType(DecorType type)
        {
            return _slots.GetCollectiblesInSlotsByType(type);
        }

        public void SetCollectableIntoSlot(string itemId, DecorType type, int slotIndex)
        {
            if (String.IsNullOrEmpty(itemId)) return;
            if (slotIndex < 0) return;

            // The highest valid index is the count minus one: with 4 slots it is 3, and index 4 is
            // logged and ignored.
            var maxSlotCount = (_slots.GetSlotCountForType(type) - 1);
            if (slotIndex > maxSlotCount)
            {
                Debug.LogError("slot index is wrong " + slotIndex + " MaxAllowed is = " + maxSlotCount);
                return;
            }

            _slots.SetCollectibleInSlot(type, slotIndex, itemId);
        }

        public void SetStorageItemIntoSlot(string storageItem, DecorType type, int slotIndex)
        {
            if (_isReadOnlyMode)
                return;
            if (slotIndex < 0) return;
            if (String.IsNullOrEmpty(storageItem)) return;

            var maxSlotCount = (_slots.GetSlotCountForType(type) - 1);
            // An index past the last slot is ignored without logging, unlike in
            // SetCollectableIntoSlot.
            if (maxSlotCount >= slotIndex)
                _slots.SetStorageItemInSlot(type, slotIndex, storageItem);
        }

        public string ReceiveItemAfterBuy(string itemId, DateTime deliveryTime, bool newMark)
        {
            return _storage.AddItem(itemId, deliveryTime, true);
        }

        public void DeliverySkip(string storageItem)
        {
            // The delivery date becomes the current UTC time from the injected provider.
            _storage.SetDeliveryDateForItem(storageItem, CurrentTimeProvider.CurrentTimeUtc);
        }

        public void SetNewMark(string storageId, bool toTrue)
        {
            if (_isReadOnlyMode) return;
            _storage.SetMarkForItem(storageId, toTrue);
        }

        public void RemoveItemFromSlot(DecorType type, int slotIndex)
        {
            _slots.RemoveItemFromSlot(type, slotIndex);
        }

        public void ClearCollectibleForSlot(DecorType type, int slotIndex)
        {
            _slots.ClearCollectibleForSlot(type, slotIndex);
        }

        /// <summary>
        /// One handler serves both the storage and the slots events, so both kinds of change look
        /// the same to listeners.
        /// </summary>
        private void EventListener()
        {
            OnAtticDataChanged();
        }
    }
}
