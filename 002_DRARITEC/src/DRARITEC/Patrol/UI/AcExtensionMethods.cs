/*
 * Extension filters and one grouping step for sequences of customer storage items, each returning
 * a new list. The filters keep items by decor type as looked up in the item database, by delivery
 * time against a given moment, or by whether their storage id fills an inserted slot.
 * ConvertAndSort then folds what remains into one definition per item id for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DRARITEC.Patrol.Customization;
using DRARITEC.Patrol.Items;
using DRARITEC.Patrol.Trade;

namespace DRARITEC.Patrol.UI
{
    public static class AcExtensionMethods
    {
        /// <summary>
        /// Keeps an item only when the database knows its id, the entry has a DecorComponent, and
        /// that component's type equals decorType. Unknown ids and entries without the component
        /// are dropped rather than raising.
        /// </summary>
        public static IEnumerable<ICustStorageItem> SortOutWrongDecorType(this IEnumerable<ICustStorageItem> source, DecorType decorType, ItemDB itemDB)
        {
            var result = new List<ICustStorageItem>();

            foreach (var item in source)
            {
                var itemFromDB = itemDB.GetById(item.ItemId);

                if (itemFromDB == null)
                    continue;

                var decorComponent = itemFromDB.GetComponent<DecorComponent>();

                if (decorComponent == null)
                    continue;

                if (decorComponent.DecorType != decorType)
                    continue;

                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Groups by ItemId in first-seen order and does no reordering. For example, items
        /// A(s1,t1), B(s2,t2), A(s3,t3), with t3 later than t1, give A with StorageIDs [s1,s3] and
        /// LastItemDelivered t3, then B. TextureName stays unset when the id is not in the
        /// database.
        /// </summary>
        public static IEnumerable<AcStorageItemDefinition> ConvertAndSort(
            this IEnumerable<ICustStorageItem> source, ItemDB itemDB)
        {
            var result = new List<AcStorageItemDefinition>();

            foreach(var custStorageItem in source)
            {
                var item = result.FirstOrDefault(x => x.ItemID == custStorageItem.ItemId);

                if(item == null)
                {
                    item =
                        new AcStorageItemDefinition
                        {
                            ItemID = custStorageItem.ItemId,
                            StorageIDs = new List<string> { custStorageItem.StorageId },
                            LastItemDelivered = custStorageItem.DeliverTime,
                        };

                    var itemFromDB = itemDB.GetById(item.ItemID);

                    if (itemFromDB != null)
                        item.TextureName = itemFromDB.GetTextureName();

                    result.Add(item);
                }
                else
                {
                    item.StorageIDs.Add(custStorageItem.StorageId);

                    if (custStorageItem.DeliverTime > item.LastItemDelivered)
                        item.LastItemDelivered = custStorageItem.DeliverTime;
                }
            }

            return result;
        }

        public static IEnumerable<ICustStorageItem> SortOutDelivered(
            this IEnumerable<ICustStorageItem> source, DateTime currentDateTime)
        {
            // Keeps only items whose delivery time is still after currentDateTime, so an item due
            // exactly at that moment is dropped.
            return source.Where(custStorageItem => custStorageItem.DeliverTime > currentDateTime).ToList();
        }

        public static IEnumerable<ICustStorageItem> SortOutNotDelivered(
            this IEnumerable<ICustStorageItem> source, DateTime currentDateTime)
        {
            var result = new List<ICustStorageItem>();

            foreach(var item in source)
            {
                // This is the complement of SortOutDelivered: items at or before currentDateTime
                // pass, so the two split any source with no overlap.
                if (item.DeliverTime <= currentDateTime)
                    result.Add(item);
            }

            return result;
        }

        public static IEnumerable<ICustStorageItem> SortOutInserted(this IEnumerable<ICustStorageItem> source, IEnumerable<KeyValuePair<int, string>> insertedSlots)
        {
            var result = new List<ICustStorageItem>();

            foreach (var custStorageItem in source)
            {
                // An item survives only if no slot value equals its StorageId. With an empty
                // insertedSlots every item is kept, and the int keys are ignored.
                if (insertedSlots.All(x => x.Value != custStorageItem.StorageId))
                    result.Add(custStorageItem);
            }

            return result;
        }
    }
}
