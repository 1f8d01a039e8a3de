/*
 * Serializable per-slot shop states sharing a SlotID: tool and decor slots add a refresh timestamp
 * and a sold-out flag, decor slots also a ware ID, and infinite slots add nothing.
 */
using System;
using System.Runtime.Serialization;

namespace DRARITEC.Patrol.Data.State
{
    [Serializable]
    [DataContract]
    public abstract class BaseShopSlotState
    {
        [DataMember (IsRequired = true)]
        public int SlotID;
    }
    
    [Serializable]
    [DataContract]
    public class ToolShopSlotState : BaseShopSlotState
    {
        [DataMember (IsRequired = true)]
        public DateTime RefreshTimestamp;
        
        [DataMember (IsRequired = true)]
        public bool SoldOut;
    }
    
    [Serializable]
    [DataContract]
    public class DecorShopSlotState : BaseShopSlotState
    {
        [DataMember (IsRequired = true)]
        public DateTime RefreshTimestamp;
        
        [DataMember (IsRequired = true)]
        public bool SoldOut;
        
        /// <summary>
        /// Names the ware held by this slot.
        /// </summary>
        [DataMember (IsRequired = true)]
        public string WareID;
    }
    
    [Serializable]
    public class InfiniteShopSlotState : BaseShopSlotState
    {
    }
}
