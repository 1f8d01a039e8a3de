/*
 * Holds the daily, active and completed quest lists and when daily quests were last generated; the
 * constructor starts every list empty so a new instance has no null lists.
 */
using JetBrains.Annotations;

namespace DRARITEC.Patrol.Data.State
{
    [UsedImplicitly]
    public class QuestsState
    {
        /// <summary>
        /// Fully qualified with global:: because inside this namespace the name System would
        /// resolve to DRARITEC.Patrol.System.
        /// </summary>
        public global::System.DateTime LastDailyQuestGenerated;
        public global::System.Collections.Generic.List<DailyQuestState> DailyQuests;
        public global::System.Collections.Generic.List<QuestState> Quests;
        public global::System.Collections.Generic.List<QuestState> CompleteQuests;

        public QuestsState()
        {
            DailyQuests = new global::System.Collections.Generic.List<DailyQuestState>();
            Quests = new global::System.Collections.Generic.List<QuestState>();
            CompleteQuests = new global::System.Collections.Generic.List<QuestState>();
        }
    }
}
