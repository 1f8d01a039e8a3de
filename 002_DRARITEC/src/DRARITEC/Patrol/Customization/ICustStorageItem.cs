/*
 * One stored customization item: its storage and item IDs, delivery time and new mark.
 */
using System;

namespace DRARITEC.Patrol.Customization
{
    public interface ICustStorageItem
    {
        string StorageId { get; }
        string ItemId { get; }
        DateTime DeliverTime { get; }
        bool HasNewMark { get; }
    }
}
