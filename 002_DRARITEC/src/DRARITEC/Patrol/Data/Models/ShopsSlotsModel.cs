/*
 * Keeps the saved state of the tool and decor shop slots: whether each is sold out, when it next
 * refreshes and, for decor slots, which item it holds. On injection it binds to the save state's
 * two slot lists and adds a state for every slot ID the slot database lists that has none, leaving
 * existing states untouched. Setters that apply to any slot look up its type in ShopSlotsDB to
 * choose the list, while decor-only methods search the decor list directly. Removing a decor item
 * clears its slot and marks it sold out, which also drops it from GetSpawnedDecorWares.
 */
using System.Linq;
using System.Collections.Generic;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.Items;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.TimeManagement;
using UnityEngine;
using UnityDI;

namespace DRARITEC.Patrol.Data.Models
{
    public class ShopsSlotsModel : IDependent, IShopsSlotsModel
    {
        [Dependency]
        public ISaveController SaveController { private get; set; }
        [Dependency]
        public ProjectSettingsDB ProjectSettingsDB { private get; set; }
        [Dependency]
        public ShopSlotsDB ShopSlotsDB { private get; set; }
        [Dependency]
        public ItemDB ItemDB { private get; set; }
        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { private get; set; }

        private List<ToolShopSlotState> _toolSlotStates;
        private List<DecorShopSlotState> _decorSlotStates;


        public void OnInjected()
        {
            _toolSlotStates = SaveController.GameState.ToolShopSlotStates;
            _decorSlotStates = SaveController.GameState.DecorShopSlotStates;

            UpdateToolShopSlotStates();
            UpdateDecorShopSlotStates();
        }

        /// <summary>
        /// Returns null when no state has that slot ID.
        /// </summary>
        public ToolShopSlotState GetToolShopSlotState(int slotID)
        {
            return _toolSlotStates.FirstOrDefault(x => x.SlotID == slotID);
        }

        public DecorShopSlotState GetDecorShopSlotState(int slotID)
        {
            return _decorSlotStates.FirstOrDefault(x => x.SlotID == slotID);
        }

        /// <summary>
        /// Only the first slot holding the item is cleared: its ware is emptied and the slot is
        /// marked sold out.
        /// </summary>
        public void RemoveDecorItemIfPossible(string itemID)
        {
            var decorSlotState = _decorSlotStates.FirstOrDefault(x => x.WareID == itemID);
            if (decorSlotState != null)
            {
                SetDecorSlotWare(decorSlotState.SlotID, string.Empty);
                SetSlotSoldOut(decorSlotState.SlotID, true);
            }
        }

        /// <summary>
        /// Lists the items on sale in decor slots of the given type, skipping sold-out or empty
        /// slots, items missing from ItemDB and items without a DecorComponent.
        /// </summary>
        public List<string> GetSpawnedDecorWares(DecorType decorType)
        {
            var result = new List<string>();

            foreach (var slotState in _decorSlotStates)
            {
                if (slotState.SoldOut)
                {
                    continue;
                }
                if (string.IsNullOrEmpty(slotState.WareID))
                {
                    continue;
                }
                Item item = ItemDB.GetById(slotState.WareID);
                // An item with an empty Id is how a failed ItemDB lookup is recognized here.
                if (string.IsNullOrEmpty(item.Id))
                {
                    Debug.LogError("Can't find item with ID=" + slotState.WareID + " in items database!");
                    continue;
                }
                var decorComponent = item.GetComponent<DecorComponent>();
                if (decorComponent == null)
                {
                    continue;
                }
                if (decorComponent.DecorType != decorType)
                {
                    continue;
                }
                result.Add(slotState.WareID);
            }

            return result;
        }

        public void UpdateSlotRefreshTimestamp(int slotID)
        {
            // Same schedule as new tool slots: at 15:00 UTC with a refresh hour of 4, the slot
            // next refreshes at 04:00 UTC the following day.
            var timestamp = CurrentTimeProvider.CurrentTimeUtc.Date.AddDays(1f).AddHours(ProjectSettingsDB.SlotsRefreshHourUtc);
            // The slot type from ShopSlotsDB picks the list; slot IDs of another type, or with no
            // state, are ignored silently.
            var slotType = ShopSlotsDB.GetShopSlotType(slotID);
            switch (slotType)
            {
                case ShopSlotType.Tool:
                    var toolSlotState = _toolSlotStates.FirstOrDefault(x => x.SlotID == slotID);
                    if (toolSlotState != null)
                    {
                        toolSlotState.RefreshTimestamp = timestamp;
                    }
                    break;
                case ShopSlotType.Decor:
                    var decorSlotState = _decorSlotStates.FirstOrDefault(x => x.SlotID == slotID);
                    if (decorSlotState != null)
                    {
                        decorSlotState.RefreshTimestamp = timestamp;
                    }
                    break;
                default:
                    break;
            }
        }

        public void SetSlotSoldOut(int slotID, bool soldOut)
        {
            // RemoveDecorItemIfPossible reuses this, so a decor slot ID must be typed Decor in
            // ShopSlotsDB for the sold-out flag to take effect.
            var slotType = ShopSlotsDB.GetShopSlotType(slotID);
            switch (slotType)
            {
                case ShopSlotType.Tool:
                    var toolSlotState = _toolSlotStates.FirstOrDefault(x => x.SlotID == slotID);
                    if (toolSlotState != null)
                    {
                        toolSlotState.SoldOut = soldOut;
                    }
                    break;
                case ShopSlotType.Decor:
                    var decorSlotState = _decorSlotStates.FirstOrDefault(x => x.SlotID == slotID);
                    if (decorSlotState != null)
                    {
                        decorSlotState.SoldOut = soldOut;
                    }
                    break;
                default:
                    break;
            }
        }

        public void SetDecorSlotWare(int slotID, string itemID)
        {
            var decorSlotState = _decorSlotStates.FirstOrDefault(x => x.SlotID == slotID);
            if (decorSlotState != null)
            {
                // Only the ware changes; the sold-out flag is set separately, as
                // RemoveDecorItemIfPossible does.
                decorSlotState.WareID = itemID;
            }
        }

        private void UpdateToolShopSlotStates()
        {
            foreach (var slotID in ShopSlotsDB.GetSlotIDsByType(ShopSlotType.Tool))
            {
                if (_toolSlotStates.All(x => x.SlotID != slotID))
                {
                    // New tool slots start sold out and wait until the refresh hour tomorrow.
                    _toolSlotStates.Add(new ToolShopSlotState
                    {
                        SlotID = slotID,
                        RefreshTimestamp = CurrentTimeProvider.CurrentTimeUtc.Date.AddDays(1f).AddHours(ProjectSettingsDB.SlotsRefreshHourUtc),
                        SoldOut = true
                    });
                }
            }
        }

        private void UpdateDecorShopSlotStates()
        {
            foreach (var slotID in ShopSlotsDB.GetSlotIDsByType(ShopSlotType.Decor))
            {
                if (_decorSlotStates.All(x => x.SlotID != slotID))
                {
                    // New decor slots start open and empty, with a timestamp of today's midnight
                    // UTC, which is already in the past, unlike the future timestamp given to tool
                    // slots.
                    _decorSlotStates.Add(new DecorShopSlotState
                    {
                        SlotID = slotID,
                        RefreshTimestamp = CurrentTimeProvider.CurrentTimeUtc.Date,
                        SoldOut = false,
                        WareID = string.Empty
                    });
                }
            }
        }
    }
}
