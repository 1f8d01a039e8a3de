/*
 * Stores items in a caller-supplied dictionary keyed by generated storage ids, and raises
 * ItemsChanged after each add or update. AddItem draws random ids until it finds a free one, then
 * builds and inserts a CustStorageItem. The setters change an existing record in place and do
 * nothing for unknown ids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRARITEC.Patrol.Data.State;

namespace DRARITEC.Patrol.Customization
{
    public class Storage : IStorage
    {
        private Action _itemsChanged = () => { };
        public event Action ItemsChanged
        {
            add { _itemsChanged += value; }
            remove { _itemsChanged -= value; }
        }

        /// <summary>
        /// This is the caller's dictionary, changed in place.
        /// </summary>
        private readonly IDictionary<string, CustStorageItem> _storageSavedData;

        public ISaveController SaveController { get; set; }
        public IEnumerable<ICustStorageItem> StorageItems
        {
            get
            {
                // The list is a snapshot taken when the getter runs, so items added later do not
                // appear in a sequence already obtained, but the records themselves are shared.
                var newList = _storageSavedData.Values.ToList();
                return newList.Cast<ICustStorageItem>(); // attention: explicit casting!
            }
        }

        public Storage(IDictionary<string, CustStorageItem> _storageSavedData)
        {
            this._storageSavedData = _storageSavedData;
        }

        public string AddItem(string itemId, DateTime deliverTime, bool newMark)
        {
            string newId;
            // Draws again whenever the id already exists, so the returned id is always unused at
            // insertion time.
            do
            {
                newId = GenerateId();
            } while(_storageSavedData.ContainsKey(newId));
            var newItem = new CustStorageItem
            {
                StorageId = newId,
                DeliverTime = deliverTime,
                HasNewMark = newMark,
                ItemId = itemId
            };
            _storageSavedData.Add(newItem.StorageId, newItem);
            _itemsChanged();

            return newId;
        }

        public void SetMarkForItem(string storageId, bool toTrue)
        {
            if(_storageSavedData.ContainsKey(storageId))
            {
                _storageSavedData[storageId].HasNewMark = toTrue;
                _itemsChanged();
            }
        }

        public void SetDeliveryDateForItem(string storageId, DateTime dTime)
        {
            if(_storageSavedData.ContainsKey(storageId))
            {
                _storageSavedData[storageId].DeliverTime = dTime;
                _itemsChanged();
            }
        }

        /// <summary>
        /// Path.GetRandomFileName returns an 8.3-style name of 12 characters, so Substring(0, 12)
        /// keeps the whole name, including the dot.
        /// </summary>
        private string GenerateId()
        {
            return Path.GetRandomFileName().Substring(0, 12);
        }
    }
}
