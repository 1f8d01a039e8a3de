/*
 * Data-contract model of a quest implementing IQuest: identity and text, status, type, a mark
 * flag, the interactive object it is tied to, cooldown settings, collection goals and a recency
 * status.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using DRARITEC.Patrol.InteractiveObject;

namespace DRARITEC.Patrol.Data.State
{
    [DataContract]
    public class Quest : IQuest
    {
        [DataMember(IsRequired = true)]
        public string Id { get; set; }
        
        [DataMember(IsRequired = true)]
        public string QuestTitle { get; set; }
        
        [DataMember(IsRequired = true)]
        public string QuestDescription { get; set; }
        
        [DataMember(IsRequired = true)]
        public QuestStatus QuestStatus { get; set; }
        
        [DataMember(IsRequired = true)]
        public QuestType QuestType { get; set; }

        [DataMember(IsRequired = true)]
        public bool Mark { get; set; }

        [DataMember(IsRequired = true)]
        public InteractiveObjectID InteractiveObjectID { get; set; }

        /// <summary>
        /// Holds the start time, seconds to unlock and unlock price for this quest.
        /// </summary>
        [DataMember(IsRequired = true)]
        public CooldownParam CooldownParam { get; set; }
        
        /// <summary>
        /// Each entry tracks one item to gather, with its own collected and needed counts.
        /// </summary>
        [DataMember(IsRequired = true)]
        public List<CollectibleParam> CollectibleParams { get; set; }
        
        [DataMember(IsRequired = true)]
        public RecencyStatus RecencyStatus { get; set; }
    }
}
