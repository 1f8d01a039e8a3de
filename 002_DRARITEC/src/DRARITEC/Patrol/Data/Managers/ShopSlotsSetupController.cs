/*
 * Fills the physical shop slots with ware models. There are three kinds of slot: infinite, tool
 * and decor. For infinite and tool slots, availability is decided by
 * ShopWaresAvailabilityController. Decor slots use the ware ID stored in the slot's saved state.
 * When a ware is available, the slot is activated and gets that item's prefab through TradeHelper.
 * When none is available, the slot is deactivated and its model destroyed. Tool and decor slots
 * whose state is missing or sold out are left exactly as they were.
 */
namespace DRARITEC.Patrol.Data.Managers
{
    using Data.Definition;
    using Data.Models;
    using global::System.Collections.Generic;
    using Trade;
    using UnityEngine;

    public class ShopSlotsSetupController
    {
        private TradeHelper _tradeHelper;
        private ShopsSlotsModel _shopslSlotsModel;
        private ShopWaresAvailabilityController _waresAvailabilityController;

        private Items.ItemDB _itemDB;
        private ProjectSettingsDB _projectSettingsDB;

        private List<Items.Item> _decorItems;

        /// <summary>
        /// The item database and decor list fields are never assigned here; only the four
        /// constructor arguments are stored.
        /// </summary>
        public ShopSlotsSetupController(
            TradeHelper tradeHelper,
            ShopsSlotsModel shopsSlotsModel,
            ShopWaresAvailabilityController waresAvailabilityController,
            ProjectSettingsDB projectSettingsDB)
        {
            _tradeHelper = tradeHelper;
            _shopslSlotsModel = shopsSlotsModel;
            _waresAvailabilityController = waresAvailabilityController;
            _projectSettingsDB = projectSettingsDB;
        }

        public void SetupInfiniteSlot(ShopSlot shopSlot, InfiniteShopSlotDefinition slotData)
        {
            // Availability depends only on the item ID and the current tool levels.
            if (_waresAvailabilityController.CheckInfiniteWareAvailability(slotData.ItemID))
            {
                shopSlot.IsActive = true;
                GameObject itemModel = _tradeHelper.GetItemPrefab(slotData.ItemID);
                // Infinite wares always use a scale of 1.
                float scaleModificator = 1f;
                shopSlot.SetWareModel(itemModel, scaleModificator);
            }
            else
            {
                shopSlot.IsActive = false;
                shopSlot.DestroyWareModel();
            }
        }

        public void SetupToolSlot(ShopSlot shopSlot, ToolShopSlotDefinition slotData)
        {
            var shopSlotState = _shopslSlotsModel.GetToolShopSlotState(slotData.SlotID);
            // A missing state is logged and the slot is left unchanged, not deactivated.
            if (shopSlotState == null)
            {
                Debug.LogError("Can't find slot state for slot with ID = " + slotData.SlotID);
                return;
            }

            // A sold-out slot returns without changing IsActive or the model, so whatever it
            // showed before stays.
            if (shopSlotState.SoldOut)
            {
                return;
            }

            // An empty string means no tool upgrade is on offer at the current tool level.
            string wareToSell = _waresAvailabilityController.GetToolWare(slotData.ToolType);
            if (!string.IsNullOrEmpty(wareToSell))
            {
                shopSlot.IsActive = true;
                GameObject itemModel = _tradeHelper.GetItemPrefab(wareToSell);
                float scaleModificator = 1f;
                shopSlot.SetWareModel(itemModel, scaleModificator);
            }
            else
            {
                shopSlot.IsActive = false;
                shopSlot.DestroyWareModel();
            }
        }

        public void SetupDecorSlot(ShopSlot shopSlot, DecorShopSlotDefinition slotData)
        {
            // Same contract as SetupToolSlot: a missing state is logged and the slot is left
            // unchanged.
            var shopSlotState = _shopslSlotsModel.GetDecorShopSlotState(slotData.SlotID);
            if (shopSlotState == null)
            {
                Debug.LogError("Can't find slot state for slot with ID = " + slotData.SlotID);
                return;
            }

            if (shopSlotState.SoldOut)
            {
                return;
            }

            // Decor slots show the ware already chosen and saved in the slot state; no new ware is
            // picked here.
            string wareToSell = shopSlotState.WareID;
            if (!string.IsNullOrEmpty(wareToSell))
            {
                shopSlot.IsActive = true;

                GameObject itemModel = _tradeHelper.GetItemPrefab(wareToSell);
                float scaleModificator = 1f;
                // Frames and vases take their scale from ProjectSettingsDB; every other decor type
                // stays at 1.
                switch (slotData.DecorType)
                {
                    case DecorType.Frame:
                        scaleModificator = _projectSettingsDB.FrameWareScaleMod;
                        break;
                    case DecorType.Vase:
                        scaleModificator = _projectSettingsDB.VaseWareScaleMod;
                        break;
                }
                shopSlot.SetWareModel(itemModel, scaleModificator);
            }
            else
            {
                shopSlot.IsActive = false;
                shopSlot.DestroyWareModel();
            }
        }
    }
}
