/*
 * Waits out a WaitTime quest's cooldown, which ends at the quest's start time plus its unlock
 * seconds, and then raises Done. Execute validates the quest and either completes right away or
 * schedules OnCooldownComplete on the runtime timer and subscribes to quest model changes. Each
 * model change cancels the pending timer and recomputes the unlock time from current quest data,
 * so a changed start or duration reschedules the wait. OnCooldownComplete removes the model
 * subscription before Done, and Undo removes both the subscription and the timer.
 */
using System;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.TimeManagement;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.Commands
{
    public class WaitingForCooldownQuestCommand : ICommand
    {
        [Dependency]
        public QuestsModel QuestyModel { get; private set; }

        [Dependency]
        public IRuntimeTimer RuntimeTimer { get; private set; }
        
        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { get; private set; }

        private string _id;

        public event Action Done = () => { };

        public WaitingForCooldownQuestCommand(string id)
        {
            // Injects the model, the timer and the time provider before any method uses them.
            SceneObject.Builder.BuildUp(this);
            _id = id;
        }
        
        public void Execute()
        {
            IQuest quest = QuestyModel.GetQuestById(_id);
            if (quest == null)
            {
                Debug.LogError($"Can't find quest with id \"{_id}\"");
                return;
            }

            if (quest.QuestType != QuestType.WaitTime)
            {
                Debug.LogError($"Quest \"{_id}\" is not QuestType.WaitTime");
                return;
            }

            var cooldownParam = quest.CooldownParam;
            // For example, a start of 10:00:00 plus 300 seconds unlocks at 10:05:00. With a
            // current time of 10:03:30, 90 seconds remain and are passed to the timer as a float.
            var timeToUnlock = cooldownParam.TimeQuestStart.AddSeconds(cooldownParam.SecondsToUnlock);
            if (timeToUnlock.CompareTo(CurrentTimeProvider.CurrentTimeUtc) > 0)
            {
                var timeLeft = timeToUnlock - CurrentTimeProvider.CurrentTimeUtc;
                RuntimeTimer.Invoke(OnCooldownComplete, (float)timeLeft.TotalSeconds);
            }
            else
            {
                // If the cooldown has already ended, Done fires here and Execute returns without
                // adding the subscription below.
                OnCooldownComplete();
                return;
            }

            QuestyModel.QuestModelChanged += OnChangeQuestModelState;
        }

        public void Undo()
        {
            QuestyModel.QuestModelChanged -= OnChangeQuestModelState;
            
            RuntimeTimer.Cancel(OnCooldownComplete);
        }

        public void OnChangeQuestModelState()
        {
            // Cancelling first leaves at most one pending timer callback after the recomputation
            // below.
            RuntimeTimer.Cancel(OnCooldownComplete);

            // If the quest is missing or is no longer WaitTime, the method returns with the timer
            // cancelled and nothing rescheduled.
            IQuest quest = QuestyModel.GetQuestById(_id);
            if (quest == null)
            {
                Debug.LogError($"Can't find quest with id \"{_id}\"");
                return;
            }
            
            if (quest.QuestType != QuestType.WaitTime)
            {
                Debug.LogError($"Quest \"{_id}\" is not QuestType.WaitTime");
                return;
            }

            var cooldownParam = quest.CooldownParam;
            var timeToUnlock = cooldownParam.TimeQuestStart.AddSeconds(cooldownParam.SecondsToUnlock);
            if (timeToUnlock.CompareTo(CurrentTimeProvider.CurrentTimeUtc) > 0)
            {
                var timeLeft = timeToUnlock - CurrentTimeProvider.CurrentTimeUtc;
                RuntimeTimer.Invoke(OnCooldownComplete, (float)timeLeft.TotalSeconds);
            }
            else
            {
                OnCooldownComplete();
            }
        }

        private void OnCooldownComplete()
        {
            QuestyModel.QuestModelChanged -= OnChangeQuestModelState;
            Done();
        }
    }
}
