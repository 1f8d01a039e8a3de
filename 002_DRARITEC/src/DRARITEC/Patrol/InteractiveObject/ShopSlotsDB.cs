/*
 * Editor-created asset that keeps infinite, tool and decor slot definitions in three separate
 * arrays and answers lookups across them. Queries by shop gather IDs from all three arrays.
 * Queries by ID search the arrays in a fixed order, log an error when nothing matches, and return
 * a fallback value or null. If an ID appears in more than one array, the first array checked
 * decides its type.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DRARITEC.Patrol.InteractiveObject
{
    [CreateAssetMenu(menuName = "DB/ShopSlotsDB")]
    public class ShopSlotsDB : ScriptableObject
    {
        [SerializeField] private DRARITEC.Patrol.Data.Definition.InfiniteShopSlotDefinition[] _infiniteSlots;
        [SerializeField] private DRARITEC.Patrol.Data.Definition.ToolShopSlotDefinition[] _toolSlots;
        [SerializeField] private DRARITEC.Patrol.Data.Definition.DecorShopSlotDefinition[] _decorSlots;

        #region Public Methods
        public List<int> GetSlotIDsByShopID(DRARITEC.Patrol.Data.Definition.ShopID shopID)
        {
            // Result order is infinite slots, then tool slots, then decor slots, each in array
            // order; a shop with no slots gives an empty list, and duplicate IDs are kept.
            List<int> slotIDs = new List<int>();
            foreach(var slot in _infiniteSlots)
            {
                if(slot.ShopID == shopID)
                {
                    slotIDs.Add(slot.SlotID);
                }
            }
            foreach(var slot in _toolSlots)
            {
                if(slot.ShopID == shopID)
                {
                    slotIDs.Add(slot.SlotID);
                }
            }
            foreach(var slot in _decorSlots)
            {
                if(slot.ShopID == shopID)
                {
                    slotIDs.Add(slot.SlotID);
                }
            }
            return slotIDs;
        }
        public List<int> GetSlotIDsByType(Data.Definition.ShopSlotType slotType)
        {
            List<int> slotIDs = new List<int>();
            // A ShopSlotType value other than the three handled here yields an empty list.
            switch (slotType)
            {
                case Data.Definition.ShopSlotType.Infinite:
                    slotIDs.AddRange(_infiniteSlots.Select(slot => slot.SlotID));
                    break;
                case Data.Definition.ShopSlotType.Tool:
                    slotIDs.AddRange(_toolSlots.Select(slot => slot.SlotID));
                    break;
                case Data.Definition.ShopSlotType.Decor:
                    slotIDs.AddRange(_decorSlots.Select(slot => slot.SlotID));
                    break;
            }
            return slotIDs;
        }
        public DRARITEC.Patrol.Data.Definition.ShopSlotType GetShopSlotType(int id)
        {
            // Checked in the order infinite, tool, decor, e.g. an ID present in both the tool and
            // decor arrays reports Tool.
            if (_infiniteSlots.Any(x => x.SlotID == id))
            {
                return DRARITEC.Patrol.Data.Definition.ShopSlotType.Infinite;
            }
            if (_toolSlots.Any(x => x.SlotID == id))
            {
                return DRARITEC.Patrol.Data.Definition.ShopSlotType.Tool;
            }
            if (_decorSlots.Any(x => x.SlotID == id))
            {
                return DRARITEC.Patrol.Data.Definition.ShopSlotType.Decor;
            }
            // An unknown ID logs an error and falls back to Infinite instead of throwing.
            Debug.LogError("Can't find shop slot with ID=" + id);
            return DRARITEC.Patrol.Data.Definition.ShopSlotType.Infinite;
        }
        public DRARITEC.Patrol.Data.Definition.InfiniteShopSlotDefinition GetIniniteShopSlot(int id)
        {
            // A missing ID logs an error and returns null, so callers must check the result; the
            // tool and decor lookups below follow the same contract.
            var slot = _infiniteSlots.FirstOrDefault(x => x.SlotID == id);
            if(slot == null)
            {
                Debug.LogError("Can't find infinite shop slot with ID=" + id);
            }
            return slot;
        }
        public DRARITEC.Patrol.Data.Definition.ToolShopSlotDefinition GetToolShopSlot(int id)
        {
            var slot = _toolSlots.FirstOrDefault(x => x.SlotID == id);
            if(slot == null)
            {
                Debug.LogError("Can't find tool shop slot with ID=" + id);
            }
            return slot;
        }
        public DRARITEC.Patrol.Data.Definition.DecorShopSlotDefinition GetDecorShopSlot(int id)
        {
            var slot = _decorSlots.FirstOrDefault(x => x.SlotID == id);
            if(slot == null)
            {
                Debug.LogError("Can't find decor shop slot with ID=" + id);
            }
            return slot;
        }
        #endregion
    }
}
