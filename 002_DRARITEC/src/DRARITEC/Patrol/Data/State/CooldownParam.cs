/*
 * Serializable cooldown settings for a quest: when it started, how many seconds until it unlocks,
 * and an unlock price.
 */
using System;
using System.Runtime.Serialization;

namespace DRARITEC.Patrol.Data.State
{
    [Serializable]
    [DataContract]
    public class CooldownParam
    {
        [DataMember(IsRequired = true)]
        public DateTime TimeQuestStart;
        
        [DataMember(IsRequired = true)]
        public int SecondsToUnlock;
        
        [DataMember(IsRequired = true)]
        public int UnlockTimePrice;
    }
}
