using JetBrains.Annotations;

namespace DRARITEC.Patrol.Data.State
{
    /// <summary>
    /// Plain container built through serialization; the constructor keeps every list non-null even
    /// for a fresh profile.
    /// </summary>
    [UsedImplicitly]
    public class QuestsState
    {
        public System.DateTime LastDailyQuestGenerated;
        public System.Collections.Generic.List<DailyQuestState> DailyQuests;
        public System.Collections.Generic.List<QuestState> Quests;
        public System.Collections.Generic.List<QuestState> CompleteQuests;

        public QuestsState()
        {
            DailyQuests = new System.Collections.Generic.List<DailyQuestState>();
            Quests = new System.Collections.Generic.List<QuestState>();
            CompleteQuests = new System.Collections.Generic.List<QuestState>();
        }
    }
}
