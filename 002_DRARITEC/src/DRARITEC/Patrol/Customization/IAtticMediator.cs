/*
 * Attic mediator contract. SetAtticData supplies a read-only flag together with IAtticSlots and
 * IStorage, and the other members parallel those two interfaces. They read slot items and
 * collectibles per DecorType, list storage items, place or clear slot contents, and set new marks,
 * while OnAtticDataChanged signals changes.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Trade;

namespace DRARITEC.Patrol.Customization
{
    public interface IAtticMediator
    {
        event Action OnAtticDataChanged;
        bool IsReadOnlyMode { get; }

        void SetAtticData(bool readOnlyMode, IAtticSlots slots, IStorage _storage);
       
        IEnumerable<KeyValuePair<int, string>> CurrentSlotsByDecorType(DecorType type);
        IEnumerable<KeyValuePair<int, string>> CurrentSlotCollectiblesByDecorType(DecorType type);
        IEnumerable<ICustStorageItem> CurrentStorage { get; }

        void SetCollectableIntoSlot(string itemId, DecorType type, int slotIndex);
        void SetStorageItemIntoSlot(string storageItem, DecorType type, int slotIndex);
        /// <summary>
        /// Takes the same arguments as IStorage.AddItem, which also returns a string.
        /// </summary>
        string ReceiveItemAfterBuy(string itemId, DateTime deliveryTime, bool newMark);
        void DeliverySkip(string storageItem);

		void SetNewMark(string storageId, bool toTrue);
        void RemoveItemFromSlot(DecorType type, int slotIndex);
        void ClearCollectibleForSlot(DecorType type, int slotIndex);
    }
}
