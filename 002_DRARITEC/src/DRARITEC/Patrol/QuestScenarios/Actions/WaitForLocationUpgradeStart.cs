/*
 * Scenario action that waits for the upgrade toward LocationUpgradeLevel to be started, while
 * letting the player trigger a quest's interactive object once that quest's items are all
 * collected. Entry finishes at once when the level is already reached, or when the next level is
 * the target and the upgrade is in any state but Ready. Otherwise it subscribes to quest changes
 * and upgrade starts. Quest changes toggle a click listener, and a click is forwarded to
 * ForceClick on the same object. A matching upgrade start removes the subscriptions and finishes.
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
    public sealed class WaitForLocationUpgradeStart : ScenarioBaseAction
    {
        
        public LocationUpgradeID LocationUpgradeID;
        public int LocationUpgradeLevel;

        public string QuestID;

        [Dependency]
        public LocationUpgradesModel LocationUpgradesModel { private get; set; }

        [Dependency]
        public QuestsModel QuestsModel { private get; set; }

        [Dependency]
        public IInteractiveObjectsManager InteractiveObjectsManager { get; set; }

        public override void OnDerivedEnter()
        {
            var level = LocationUpgradesModel.GetLocationUpgradeCurrentLevel(LocationUpgradeID);
            // Example: a target of 3 finishes here at level 3 or 4; at level 2 the next branch
            // decides, and at level 1 the action waits.
            if (level >= LocationUpgradeLevel)
            {
                Finish();
            }
            else if (level + 1 == LocationUpgradeLevel && LocationUpgradesModel.GetLocationUpgradeState(LocationUpgradeID) != LocationUpgradeState.Ready)
            {
                Finish();
            }
            else
            {
                QuestsModel.QuestModelChanged += OnQuestModelChanged;
                LocationUpgradesModel.LocationUpgradeStarted += OnLocationUpgradeStarted;

                OnQuestModelChanged();
            }
        }

        private void OnLocationUpgradeStarted(LocationUpgradeID id)
        {
            // Level plus one counts the upgrade now under way. Example: a target of 3 at level 2
            // gives 3 >= 3 and finishes, while level 1 gives 2 and keeps waiting.
            if (id == LocationUpgradeID && LocationUpgradesModel.GetLocationUpgradeCurrentLevel(id) + 1 >= LocationUpgradeLevel)
            {
                LocationUpgradesModel.LocationUpgradeStarted -= OnLocationUpgradeStarted;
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
            // A missing quest leaves the click listener as it is, and the wait for the upgrade
            // start goes on regardless.
            if (quest == null)
            {
                return;
            }
            
            // Every entry needs Collected >= NeedToCollect, and an empty list passes, so such a
            // quest gets the listener at once.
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
            // The listener is removed around ForceClick so that, if the forced click notifies the
            // listeners of this object, it cannot call back into this method; the listener is then
            // restored for later clicks.
            InteractiveObjectsManager.UnsubscribeClickListener(quest.InteractiveObjectID, OnNpcClicked);
            InteractiveObjectsManager.ForceClick(quest.InteractiveObjectID, true);
            InteractiveObjectsManager.SubscribeClickListener(quest.InteractiveObjectID, OnNpcClicked);
        }

        public override void OnDerivedExit()
        {
            LocationUpgradesModel.LocationUpgradeStarted -= OnLocationUpgradeStarted;
            QuestsModel.QuestModelChanged -= OnQuestModelChanged;
            var quest = QuestsModel.GetQuestById(QuestID);
            if (quest == null)
            {
                return;
            }
            
            InteractiveObjectsManager.UnsubscribeClickListener(quest.InteractiveObjectID, OnNpcClicked);
        }
    }
}
