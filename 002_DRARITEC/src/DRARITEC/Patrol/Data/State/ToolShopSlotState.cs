using System;

namespace DRARITEC.Patrol.Data.State
{
    /// <summary>
    /// Tool slots keep only SlotID and ItemID, with no sold-out flag or refresh time.
    /// </summary>
    [Serializable]
    public class ToolShopSlotState
    {
        public int SlotID;
        /// <summary>
        /// ID товара отображаемый в слоте
        /// </summary>
        public string ItemID;
    }
}
