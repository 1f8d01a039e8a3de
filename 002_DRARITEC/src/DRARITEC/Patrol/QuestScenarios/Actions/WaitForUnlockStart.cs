/*
 * Scenario action that waits for UnlockID to leave the Available state, while the quest named
 * QuestID can be triggered through its interactive object once all its items are collected. Entry
 * finishes at once for any state other than Available. Otherwise quest changes and UnlockStarted
 * are watched, with an immediate quest evaluation. Quest changes add or remove the click listener,
 * and a click is forwarded to ForceClick on the same object. An UnlockStarted for this id removes
 * the subscriptions and finishes.
 */
using System.Linq;
using DRARITEC.Patrol.Commands;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.QuestScenarios.Editor;
using HutongGames.PlayMaker;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    public sealed class WaitForUnlockStart : ScenarioBaseAction
    {
        
        public UnlockID UnlockID;

        public string QuestID;

        [Dependency]
        public UnlocksModel UnlocksModel { private get; set; }

        [Dependency]
        public QuestsModel QuestsModel { private get; set; }

        [Dependency]
        public IInteractiveObjectsManager InteractiveObjectsManager { get; set; }

        public override void OnDerivedEnter()
        {
            // Any state other than Available counts as already started, Complete included.
            var containsInUpgradeCompletedList = UnlocksModel.GetUnlockState(UnlockID) != UnlockState.Available;
            if (containsInUpgradeCompletedList)
            {
                Finish();
            }
            else
            {
                QuestsModel.QuestModelChanged += OnQuestModelChanged;
                UnlocksModel.UnlockStarted += OnUnlockStarted;

                OnQuestModelChanged();
            }
        }

        private void OnUnlockStarted(UnlockID id)
        {
            if (id == UnlockID)
            {
                UnlocksModel.UnlockStarted -= OnUnlockStarted;
                QuestsModel.QuestModelChanged -= OnQuestModelChanged;
                var quest = QuestsModel.GetQuestById(QuestID);
                if (quest != null)
                {
                    InteractiveObjectsManager.UnsubscribeClickListener(quest.InteractiveObjectID, OnNpcClicked);
                }
                Finish();
            }
        }

        private void OnQuestModelChanged()
        {
            var quest = QuestsModel.GetQuestById(QuestID);
            if (quest == null)
            {
                return;
            }
            
            // An empty CollectibleParams list passes All, so the listener is added at once for
            // such a quest.
            var allCollected = quest.CollectibleParams.All(x => x.Collected >= x.NeedToCollect);
            if (allCollected)
            {
                InteractiveObjectsManager.SubscribeClickListener(quest.InteractiveObjectID, OnNpcClicked);
            }
            else
            {
                InteractiveObjectsManager.UnsubscribeClickListener(quest.InteractiveObjectID, OnNpcClicked);
            }
        }

        private void OnNpcClicked()
        {
            var quest = QuestsModel.GetQuestById(QuestID);
            if (quest == null)
            {
                return;
            }
            // The listener is taken off while ForceClick runs, so a forced click that notifies
            // this object's listeners does not re-enter here; it is then put back for the next
            // click.
            InteractiveObjectsManager.UnsubscribeClickListener(quest.InteractiveObjectID, OnNpcClicked);
            InteractiveObjectsManager.ForceClick(quest.InteractiveObjectID, true);
            InteractiveObjectsManager.SubscribeClickListener(quest.InteractiveObjectID, OnNpcClicked);
        }

        public override void OnDerivedExit()
        {
            UnlocksModel.UnlockStarted -= OnUnlockStarted;
            QuestsModel.QuestModelChanged -= OnQuestModelChanged;
            // If the quest cannot be found, no removal of the click listener is attempted; both
            // event subscriptions are already gone by this point.
            var quest = QuestsModel.GetQuestById(QuestID);
            if (quest == null)
            {
                return;
            }
            
            InteractiveObjectsManager.UnsubscribeClickListener(quest.InteractiveObjectID, OnNpcClicked);
        }
    }
}
