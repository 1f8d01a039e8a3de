/*
 * Pairs an event quest identifier with a callback string, both given at construction.
 */
namespace DRARITEC.Patrol.Data.State
{
    public class EventQuestState
    {
        public string EventQuest;
        public string Callback;

        public EventQuestState(string eventQuest, string callback)
        {
            EventQuest = eventQuest;
            Callback = callback;
        }
    }
}
