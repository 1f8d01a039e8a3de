/*
 * Keeps a chain of season quests going through a shared QuestTimer. All state is read and written
 * through SaveController.GameState on every access, so it is the saved game state that holds it,
 * not this object. Initialize configures the timer's daily hour and minute from SeasonQuestsDB and
 * subscribes UpdateQuests to its update event. It also rewires and initializes any saved current
 * quest, then starts the generator from LastUpdate when activation is enabled. When the current
 * quest completes, NextSeasonQuest swaps in a new template quest and moves it to the same
 * completion hook. This chains quests until activation is turned off, which aborts the current
 * quest.
 */
namespace DRARITEC.Patrol.Data.Managers
{
    using Data.Definition.NPC;
    using Data.Definition.Quest;
    using Data.State;
    using global::System;
    using TimeManagement;
    using UnityDI;
    using UnityEngine;

    public class SeasonQuestsManager : IInitializable
    {

        [Dependency]
        public QuestTimer QuestTimer { get; private set; }

        [Dependency]
        public ISaveController SaveController { get; private set; }

        [Dependency]
        public NpcDB NpcDB { get; private set; }

        [Dependency]
        public SeasonQuestsDB SeasonQuestsDB { get; private set; }

        public int SeasonQuestCount
        {
            get
            {
                return SeasonQuestState.QuestCounter;
            }
        }

        public int RewardToCurrentQuest
        {
            get
            {
                return SeasonQuestState.CurrentSeasonQuest.RewardIndex;
            }
            set
            {
                SeasonQuestState.CurrentSeasonQuest.RewardIndex = value;
            }
        }

        /// <summary>
        /// Resolved through SaveController on every access, so a reloaded GameState is picked up
        /// without rebinding.
        /// </summary>
        private SeasonQuestState SeasonQuestState
        {
            get
            {
                return SaveController.GameState.SeasonQuestState;
            }
            set
            {
                SaveController.GameState.SeasonQuestState = value;
            }
        }

        public DateTime LastUpdate
        {
            get
            {
                return SeasonQuestState.LastUpdate;
            }
            set
            {
                SeasonQuestState.LastUpdate = value;
            }
        }

        public void NextSeasonQuest()
        {
            // Unhooks the finished quest first so it no longer calls back here once it is
            // replaced.
            SeasonQuestState.CurrentSeasonQuest.OnQuestComplete -= NextSeasonQuest;

            var template = SeasonQuestsDB.GetSomeSeasonQuestTemplate(NpcDB);

            SeasonQuestState.CurrentSeasonQuest = template.Quest;
            // The counter is clamped to valid indexes of TimeRewardCoupleTable. With a table of 5
            // rows and a counter of 4, it stays at 4 instead of going to 5.
            SeasonQuestState.QuestCounter = Mathf.Clamp(SeasonQuestState.QuestCounter + 1, 0, SeasonQuestsDB.TimeRewardCoupleTable.Length - 1);

            SeasonQuestState.CurrentSeasonQuest.OnQuestComplete += NextSeasonQuest;
            SeasonQuestState.CurrentSeasonQuest.Initialize();
        }

        /// <summary>
        /// Called by QuestTimer.OnUpdateQuests. It makes sure a quest exists, then resets the
        /// counter and moves LastUpdate back one day before the timer's update time.
        /// </summary>
        public void UpdateQuests()
        {
            if (SeasonQuestState.CurrentSeasonQuest == null)
            {
                SeasonQuestState.CurrentSeasonQuest = SeasonQuestsDB.GetSomeSeasonQuestTemplate(NpcDB).Quest;
                SeasonQuestState.CurrentSeasonQuest.OnQuestComplete += NextSeasonQuest;
                SeasonQuestState.CurrentSeasonQuest.Initialize();
            }

            // The counter becomes 0 when the current quest's State is at most 8, and -1 otherwise.
            SeasonQuestState.QuestCounter = (SeasonQuestState.CurrentSeasonQuest.State <= 8) ? 0 : -1;
            SeasonQuestState.LastUpdate = QuestTimer.UpdateTime.AddDays(-1);
        }

        public bool CanBeUpdated()
        {
            return IsActivated;
        }

        public bool IsActivated
        {
            get
            {
                return SaveController.GameState.ActivateSeasonQuestGenerator;
            }
            // Setting true runs Initialize again. Setting false calls Abort on the current quest,
            // so a current quest has to exist at that point.
            set
            {
                SaveController.GameState.ActivateSeasonQuestGenerator = value;
                if (value)
                {
                    Initialize();
                }
                else
                {
                    SeasonQuestState.CurrentSeasonQuest.Abort();
                }
            }
        }

        public void Initialize()
        {
            QuestTimer.Hour = SeasonQuestsDB.UpdateHour;
            QuestTimer.Minute = SeasonQuestsDB.UpdateMinute;
            QuestTimer.OnUpdateQuests += UpdateQuests;
            if (SeasonQuestState.CurrentSeasonQuest != null)
            {
                // Removing the handler before adding it leaves the restored quest with a single
                // NextSeasonQuest subscription, even if Initialize runs more than once.
                SeasonQuestState.CurrentSeasonQuest.OnQuestComplete -= NextSeasonQuest;
                SeasonQuestState.CurrentSeasonQuest.OnQuestComplete += NextSeasonQuest;
                SeasonQuestState.CurrentSeasonQuest.Initialize();
            }
            // The generator starts only when activation is on, and it is given the saved
            // LastUpdate time.
            if (CanBeUpdated())
            {
                QuestTimer.ActivateGenerator(LastUpdate);
            }
        }
    }
}
