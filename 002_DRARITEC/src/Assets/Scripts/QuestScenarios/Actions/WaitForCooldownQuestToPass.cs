/*
 * Scenario action that finishes once a WaitTime quest's cooldown has passed, that is, its start
 * time plus SecondsToUnlock. Entering validates the quest, subscribes to QuestModelChanged and
 * evaluates at once. Each evaluation either finishes or re-arms a single RuntimeTimer call to
 * TimedOut for the seconds that remain. Paths that end the wait cancel the timer, and
 * OnDerivedExit clears both the model subscription and the timer.
 */
using DRARITEC.Patrol.Commands;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.QuestScenarios.Editor;
using DRARITEC.Patrol.TimeManagement;
using HutongGames.PlayMaker;
using UnityDI;
using UnityEngine;

namespace Assets.Scripts.QuestScenarios.Actions
{
    public sealed class WaitForCooldownQuestToPass : ScenarioBaseAction
    {
        [RequiredField]
        public string QuestId;

        [Dependency]
        public QuestsModel QuestsModel { private get; set; }

        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { get; set; }

        [Dependency]
        public IRuntimeTimer RuntimeTimer { get; set; }

        public override void OnDerivedEnter()
        {
            var quest = QuestsModel.GetQuestById(QuestId);
            if (quest == null)
            {
                Debug.LogError("[OnDerivedEnter] Cant find quest with id = " + QuestId);
                Finish();
                return;
            }
            if (quest.QuestType != QuestType.WaitTime)
            {
                Debug.LogError("[OnDerivedEnter] Tried to wait cooldown quest, but quest type is not a waitTime. " + QuestId);
                Finish();
                return;
            }
            QuestsModel.QuestModelChanged += QuestModelChanged;

            QuestModelChanged();
        }

        /// <summary>
        /// Runs on every quest model change, so the quest and its type are checked again, and a
        /// changed start time or duration reschedules the timer.
        /// </summary>
        private void QuestModelChanged()
        {
            var quest = QuestsModel.GetQuestById(QuestId);
            if (quest == null)
            {
                Debug.LogError("[OnQuestModelChanged] Cant find quest with id = " + QuestId);
                QuestsModel.QuestModelChanged -= QuestModelChanged;
                RuntimeTimer.Cancel(TimedOut);
                Finish();
                return;
            }
            if (quest.QuestType != QuestType.WaitTime)
            {
                Debug.LogError("[OnDerivedEnter] Tried to wait cooldown quest, but quest type is not a waitTime. " + QuestId);
                QuestsModel.QuestModelChanged -= QuestModelChanged;
                RuntimeTimer.Cancel(TimedOut);
                Finish();
                return;
            }

            var timeFinishes = quest.CooldownParam.TimeQuestStart.AddSeconds(quest.CooldownParam.SecondsToUnlock);
            var currentTime = CurrentTimeProvider.CurrentTimeUtc;
            // The comparison is strictly earlier, so when the finish time equals the current time
            // the else branch arms the timer with a delay of 0.
            if (timeFinishes < currentTime)
            {
                QuestsModel.QuestModelChanged -= QuestModelChanged;
                RuntimeTimer.Cancel(TimedOut);
                Finish();
            }
            else
            {
                // Cancelling first keeps at most one pending TimedOut call from this action when
                // the model changes repeatedly.
                RuntimeTimer.Cancel(TimedOut);
                // Example: a start plus 3600 s, with 3000 s already elapsed, gives 600000 ms /
                // 1000 = 600.0 seconds of delay.
                var delta = (float)((timeFinishes - currentTime).TotalMilliseconds / 1000.0f);
                RuntimeTimer.Invoke(TimedOut, delta);
            }
        }

        public void TimedOut()
        {
            RuntimeTimer.Cancel(TimedOut);
            Finish();
        }

        public override void OnDerivedExit()
        {
            QuestsModel.QuestModelChanged -= QuestModelChanged;
            RuntimeTimer.Cancel(TimedOut);
        }
    }
}
