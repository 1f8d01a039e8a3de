/*
 * Customization storage. AddItem stores an item with a delivery time and a new mark and returns a
 * string. The setters address items by a storageId string, and ItemsChanged signals changes.
 */
using System;
using System.Collections.Generic;
namespace DRARITEC.Patrol.Customization
{
    public interface IStorage
    {
        event Action ItemsChanged;

        IEnumerable<ICustStorageItem> StorageItems { get; }
		string AddItem(string itemId, DateTime deliverTime, bool newMark);
		void SetMarkForItem(string storageId, bool toTrue);
		void SetDeliveryDateForItem(string storageId, DateTime dTime);
    }
}
