/*
 * Scenario action that waits until every collectible entry of a Collect-type quest is filled and
 * the player then clicks the quest's interactive object. Entering checks the quest and subscribes
 * to QuestModelChanged. Each model change either arms the click listener and help arrow or removes
 * them. The first time the quest counts as done during one entry, the optional Replica line is
 * shown as a dialog. NpcClicked checks completion again before unsubscribing and finishing, and
 * OnDerivedExit removes the subscriptions if the action is left early.
 */
using System.Linq;
using DRARITEC.Generic.Extensions;
using DRARITEC.Patrol.Commands;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.QuestScenarios.Editor;
using DRARITEC.Patrol.Tutorial.ArrowPointer;
using HutongGames.PlayMaker;
using UnityDI;
using UnityEngine;

namespace Assets.Scripts.QuestScenarios.Actions
{
    public sealed class WaitForCollectibleQuestPass : ScenarioBaseAction
    {
        [RequiredField]
        public string QuestId;

        [FilteredEnum]
        public InteractiveObjectID DialogInteractiveObjectID;

        public bool WithPhone;
        public string Replica;

        /// <summary>
        /// True until the Replica dialog has been shown in the current entry; OnDerivedEnter resets
        /// it, so entering the state again can show the dialog again.
        /// </summary>
        private bool _dialogNotShowed;

        [Dependency]
        public IPlayerItemsModel PlayerItemsModel { private get; set; }

        [Dependency]
        public QuestsModel QuestsModel { private get; set; }

        [Dependency]
        public IInteractiveObjectsManager InteractiveObjectsManager { get; set; }

        [Dependency]
        public IHelpArrowController HelpArrowController { get; private set; }

        public override void OnDerivedEnter()
        {
            _dialogNotShowed = true;
            var quest = QuestsModel.GetQuestById(QuestId);
            if (quest == null)
            {
                Debug.LogError("[OnDerivedEnter] Cant find quest with id = " + QuestId);
                Finish();
                return;
            }
            if (quest.QuestType != QuestType.Collect)
            {
                Debug.LogError("[OnDerivedEnter] Tried to wait collectible quest, but quest type is not collectible. " + QuestId);
                Finish();
                return;
            }
            // Subscribing before the direct call means no later change is missed, and the direct
            // call handles a quest whose items were already collected before the state was
            // entered.
            QuestsModel.QuestModelChanged += QuestModelChanged;

            QuestModelChanged();
        }

        private void QuestModelChanged()
        {
            var quest = QuestsModel.GetQuestById(QuestId);
            if (quest == null)
            {
                Debug.LogError("[QuestModelChanged] Cant find quest with id = " + QuestId);
                Finish();
                return;
            }
            // All over an empty CollectibleParams list yields true, so a quest with no entries
            // counts as done at once. Example: Collected 3 of NeedToCollect 3 and 5 of 4 both
            // pass, but any single entry at 2 of 3 fails the whole check.
            var touchQuestDone = quest.CollectibleParams.All(x => x.Collected >= x.NeedToCollect);
            if (touchQuestDone)
            {
                InteractiveObjectsManager.SubscribeClickListener(quest.InteractiveObjectID, NpcClicked);
                HelpArrowController.EnableArrow(quest.InteractiveObjectID);
                // An empty Replica skips the dialog, and clearing the flag afterwards keeps later
                // model changes from showing it again in this entry.
                if (_dialogNotShowed && !Replica.IsEmpty())
                {
                    var commands = new CommandsFactory();
                    var showDialog = commands.ShowDialogCommand(Replica, false, WithPhone, DialogInteractiveObjectID);
                    showDialog.Execute();
                    _dialogNotShowed = false;
                }
            }
            else
            {
                // Collected counts can fall back below the target, so the listener and arrow are
                // withdrawn until the quest is done again.
                InteractiveObjectsManager.UnsubscribeClickListener(quest.InteractiveObjectID, NpcClicked);
                HelpArrowController.DisableArrow();
            }
        }

        private void NpcClicked()
        {
            var quest = QuestsModel.GetQuestById(QuestId);
            if (quest == null)
            {
                Debug.LogError("[NpcClicked] Cant find quest with id = " + QuestId);
                Finish();
                return;
            }
            // Checked again here because the click can arrive after counts have dropped; an
            // unfinished quest leaves the action waiting for the next change.
            var touchQuestDone = quest.CollectibleParams.All(x => x.Collected >= x.NeedToCollect);
            if (touchQuestDone)
            {
                InteractiveObjectsManager.UnsubscribeClickListener(quest.InteractiveObjectID, NpcClicked);
                QuestsModel.QuestModelChanged -= QuestModelChanged;

                Finish();
            }
        }

        public override void OnDerivedExit()
        {
            QuestsModel.QuestModelChanged -= QuestModelChanged;
            var quest = QuestsModel.GetQuestById(QuestId);
            if (quest != null)
            {
                InteractiveObjectsManager.UnsubscribeClickListener(quest.InteractiveObjectID, NpcClicked);
            }
        }
    }
}
