/*
 * Per-DecorType slot store. Each decor type has a slot count. A slot index can hold a storage ID
 * and, through separate methods, a collectible item ID. The Get methods return both as
 * dictionaries keyed by slot index, and OnSlotsDataChanged signals changes.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Trade;

namespace DRARITEC.Patrol.Customization
{
    public interface IAtticSlots
    {
        event Action OnSlotsDataChanged;
        int GetSlotCountForType(DecorType type);
        void SetSlotCountForType(DecorType type, int count);
        void SetStorageItemInSlot(DecorType type, int slotIndex, string storageId);
        void RemoveItemFromSlot(DecorType type, int slotIndex);
        void SetCollectibleInSlot(DecorType type, int slotIndex, string itemId);
        void ClearCollectibleForSlot(DecorType type, int slotIndex);
        IDictionary<int, string> GetItemsInSlotsByType(DecorType type);
        IDictionary<int, string> GetCollectiblesInSlotsByType(DecorType type);
    }
}
