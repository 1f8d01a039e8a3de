/*
 * Serializable progress of one daily quest, with completion and claim flags and target names;
 * Targets starts as an empty list.
 */
using System;
using System.Collections.Generic;

namespace DRARITEC.Patrol.Data.State
{
    [Serializable]
    public class DailyQuestState
    {
        public string Name;
        public bool IsCompleted;
        public bool IsClaimed;
        public List<string> Targets;

        public DailyQuestState()
        {
            Targets = new List<string>();
        }
    }
}
