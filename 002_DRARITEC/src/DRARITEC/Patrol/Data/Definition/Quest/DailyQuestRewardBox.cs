/*
 * Data-contract record for a daily quest reward box: how many completed quests open it, how many
 * are done so far, and its soft and hard box states.
 */
using System;
using System.Runtime.Serialization;

namespace DRARITEC.Patrol.Data.Definition.Quest
{
    [Serializable]
    [DataContract]
    public class DailyQuestRewardBox
    {
        [DataMember(IsRequired = true)]
        public int NeedCompletedQuestsToOpen;
        
        [DataMember(IsRequired = true)]
        public int CompletedQuests;
        
        [DataMember(IsRequired = true)]
        public DailyQuestRewardSoftBoxState SoftState;
        
        [DataMember(IsRequired = true)]
        public DailyQuestRewardHardBoxState HardState;

        /// <summary>
        /// Starts as three false entries.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool[] CompletedHistory = new bool[3];
    }
}
