/*
 * Shop slot access by slot ID: reads decor and tool slot state, and updates a decor slot's ware,
 * sold-out flag and refresh timestamp.
 */
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Trade;

namespace DRARITEC.Patrol.Data.Models
{
    public interface IShopsSlotsModel
    {
        DecorShopSlotState GetDecorShopSlotState(int slotID);
        ToolShopSlotState GetToolShopSlotState(int slotID);

        void SetDecorSlotWare(int slotID, string itemID);
		void SetSlotSoldOut(int slotID, bool soldOut);
		void UpdateSlotRefreshTimestamp(int slotID);
	}
}
