/*
 * Serializable records for shop progress: per discount a level and total soft currency spent, and
 * per shop a level, total invested and next refresh time. ShopsState has no members.
 */
using System;
using System.Runtime.Serialization;
using DRARITEC.Patrol.Data.Definition;

namespace DRARITEC.Patrol.Data.State
{
    [Serializable]
    [DataContract]
    public class DiscountState
    {
        [DataMember(IsRequired = true)]
        public string ID;
        
        [DataMember(IsRequired = true)]
        public int Level;
        
        [DataMember(IsRequired = true)]
        public int CurrencySoftSpentTotal;
    }

    [Serializable]
    [DataContract]
    public class ShopState
    {
        [DataMember(IsRequired = true)]
        public ShopID ID { get; set; }
        
        [DataMember(IsRequired = true)]
        public int Level { get; set; }
        
        [DataMember(IsRequired = true)]
        public int InvestedTotal { get; set; }
        
        /// <summary>
        /// Time at which this shop's stock is next due to refresh.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTime NextRefreshDateTime { get; set; }
    }
    
    [Serializable]
    public class ShopsState
    {
    }
}
