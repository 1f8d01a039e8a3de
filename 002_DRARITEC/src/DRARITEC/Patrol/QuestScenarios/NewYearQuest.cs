/*
 * Builds a New Year quest around the attic Christmas tree as one ordered list of commands, then
 * starts it. The tree is shown, a message and a quest entry appear, and the quest waits for a
 * click on the tree. Three upgrade stages follow, each with a dialog, the upgrade view and panel,
 * its targets, and waits on the upgrade's InProgress and Finished states. After the last stage the
 * quest is removed, the final dialog and reward are given and the tree is hidden. All text,
 * targets and the reward come from the serialized fields below.
 */
namespace DRARITEC.Patrol.QuestScenarios
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Runtime.Serialization;
    using Data.Definition;
    using Data.State;
    using Dialogues;
    using DRARITEC.Patrol.InteractiveObject;
    using DRARITEC.Patrol.UI;
    using UnityEngine;

    /// <summary>
    /// Data-contract quest definition; every member is marked required, so a data-contract
    /// deserializer rejects data that lacks any of them.
    /// </summary>
    [DataContract, Serializable]
    public class NewYearQuest : QuestScenario {
        /// <summary>
        /// Key for both the quest entry and the player messages; each RemoveMessageFromPlayer step
        /// finds its message by this id alone.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string QuestId;

        /// <summary>
        /// Shown after the first click on the tree, before the first upgrade stage; each entry
        /// becomes one ShowDialogCommand, in array order.
        /// </summary>
        [Header("Dialogs"), DataMember(IsRequired = true)]
        public DialogData[] FirstDialog;

        [DataMember(IsRequired = true)]
        public DialogData[] SecondDialog;

        [DataMember(IsRequired = true)]
        public DialogData[] ThirdDialog;

        /// <summary>
        /// Shown after the quest entry is removed and before the reward is given.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DialogData[] FinalDialog;

        /// <summary>
        /// Collection targets passed with the first stage's quest entry; SecondUpgrade and
        /// ThirdUpgrade fill the same role for the later stages.
        /// </summary>
        [Header("Quest targets"), DataMember(IsRequired = true)]
        public List<CollectibleParam> FirstUpgrade;

        [DataMember(IsRequired = true)]
        public List<CollectibleParam> SecondUpgrade;

        [DataMember(IsRequired = true)]
        public List<CollectibleParam> ThirdUpgrade;

        /// <summary>
        /// Needs at least four entries: Messages[0] opens the quest and Messages[k + 1] is shown
        /// when stage k finishes, for k from 0 to 2. With fewer entries Initilize throws
        /// IndexOutOfRangeException.
        /// </summary>
        [Header("Messages"), DataMember(IsRequired = true)]
        public string[] Messages;

        [Header("Quest data"), DataMember(IsRequired = true)]
        public string QuestTitles;

        /// <summary>
        /// Needs at least ten entries. Index 0 is the opening text, and stage k (0 to 2) uses 3k +
        /// 1 when its targets are set, 3k + 2 while the upgrade is in progress and 3k + 3 once it
        /// is finished. For example, the second stage (k = 1) uses 4, 5 and 6.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string[] QuestDescriptions;

        [Header("Reward"), DataMember(IsRequired = true)]
        public int Reward;

        /// <summary>
        /// Appends every step to _actions in quest order, creating each command through Factory,
        /// and calls Execute only after the whole list is built.
        /// </summary>
        public override void Initilize() {
            _actions.Add(Factory.SetVisibleInteractiveObjectCommand(InteractiveObjectID.UP_Attic_ChristmasTree, true));
            _actions.Add(Factory.AddMessageToPlayer(new Message(
                QuestId,
                InteractiveObjectID.UP_Attic_ChristmasTree.ToString(),
                RecencyStatus.New,
                Messages[0])));
            _actions.Add(Factory.AddTextQuestCommand(
                QuestId,
                QuestTitles,
                QuestDescriptions[0],
                InteractiveObjectID.UP_Attic_ChristmasTree));
            // Waits on a click on the tree; the opening message is removed right after this step.
            _actions.Add(Factory.WaitForNpcClick(InteractiveObjectID.UP_Attic_ChristmasTree));
            _actions.Add(Factory.RemoveMessageFromPlayer(QuestId));
            foreach (var dd in FirstDialog) {
                _actions.Add(Factory.ShowDialogCommand(dd.Text, dd.IsSelfMessage, dd.IsPhoneMessage,
                    dd.Id));
            }

            // Stage 1: open the tree's upgrade view and panel, then set the quest text and the
            // FirstUpgrade targets before waiting for the upgrade to start.
            _actions.Add(Factory.SetLocationUgradeViewCommand(
                InteractiveObjectID.UP_Attic_ChristmasTree,
                true));
            _actions.Add(Factory.ShowGuiCommand(GuiPanelID.LocationUpgrade));
            _actions.Add(Factory.ChangeQuestCommand(
                QuestId,
                QuestTitles,
                QuestDescriptions[1],
                InteractiveObjectID.UP_Attic_ChristmasTree,
                FirstUpgrade));
            _actions.Add(Factory.WaitingForStateUpgradeCommand(LocationUpgradeID.UP_Attic_ChristmasTree ,
                LocationUpgradeState.InProgress));
            // This ChangeQuestCommand and the next one use the overload without a target list.
            _actions.Add(Factory.ChangeQuestCommand(
                QuestId,
                QuestTitles,
                QuestDescriptions[2],
                InteractiveObjectID.UP_Attic_ChristmasTree));
            _actions.Add(Factory.WaitingForStateUpgradeCommand(LocationUpgradeID.UP_Attic_ChristmasTree,
                LocationUpgradeState.Finished));
            _actions.Add(Factory.ChangeQuestCommand(
                QuestId,
                QuestTitles,
                QuestDescriptions[3],
                InteractiveObjectID.UP_Attic_ChristmasTree));
            // Messages[1] announces the finished first stage and is removed once the upgrade
            // reaches Ready, before SecondDialog.
            _actions.Add(Factory.AddMessageToPlayer(new Message(
                QuestId,
                InteractiveObjectID.UP_Attic_ChristmasTree.ToString(),
                RecencyStatus.New,
                Messages[1])));
            _actions.Add(Factory.WaitingForStateUpgradeCommand(LocationUpgradeID.UP_Attic_ChristmasTree,
                LocationUpgradeState.Ready));
            _actions.Add(Factory.RemoveMessageFromPlayer(QuestId));
            // Stages 2 and 3 repeat stage 1's pattern with SecondUpgrade and ThirdUpgrade,
            // description indices 4 to 6 and 7 to 9, and Messages[2] and Messages[3].
            foreach (var dd in SecondDialog) {
                _actions.Add(Factory.ShowDialogCommand(dd.Text, dd.IsSelfMessage, dd.IsPhoneMessage,
                    dd.Id));
            }

            _actions.Add(Factory.SetLocationUgradeViewCommand(
                InteractiveObjectID.UP_Attic_ChristmasTree,
                true));
            _actions.Add(Factory.ShowGuiCommand(GuiPanelID.LocationUpgrade));
            _actions.Add(Factory.ChangeQuestCommand(
                QuestId,
                QuestTitles,
                QuestDescriptions[4],
                InteractiveObjectID.UP_Attic_ChristmasTree,
                SecondUpgrade));
            _actions.Add(Factory.WaitingForStateUpgradeCommand(LocationUpgradeID.UP_Attic_ChristmasTree,
                LocationUpgradeState.InProgress));
            _actions.Add(Factory.ChangeQuestCommand(
                QuestId,
                QuestTitles,
                QuestDescriptions[5],
                InteractiveObjectID.UP_Attic_ChristmasTree));
            _actions.Add(Factory.WaitingForStateUpgradeCommand(LocationUpgradeID.UP_Attic_ChristmasTree,
                LocationUpgradeState.Finished));
            _actions.Add(Factory.ChangeQuestCommand(
                QuestId,
                QuestTitles,
                QuestDescriptions[6],
                InteractiveObjectID.UP_Attic_ChristmasTree));
            _actions.Add(Factory.AddMessageToPlayer(new Message(
                QuestId,
                InteractiveObjectID.UP_Attic_ChristmasTree.ToString(),
                RecencyStatus.New,
                Messages[2])));
            _actions.Add(Factory.WaitingForStateUpgradeCommand(LocationUpgradeID.UP_Attic_ChristmasTree,
                LocationUpgradeState.Ready));
            _actions.Add(Factory.RemoveMessageFromPlayer(QuestId));
            foreach (var dd in ThirdDialog) {
                _actions.Add(Factory.ShowDialogCommand(dd.Text, dd.IsSelfMessage, dd.IsPhoneMessage,
                    dd.Id));
            }

            _actions.Add(Factory.SetLocationUgradeViewCommand(
                InteractiveObjectID.UP_Attic_ChristmasTree,
                true));
            _actions.Add(Factory.ShowGuiCommand(GuiPanelID.LocationUpgrade));
            _actions.Add(Factory.ChangeQuestCommand(
                QuestId,
                QuestTitles,
                QuestDescriptions[7],
                InteractiveObjectID.UP_Attic_ChristmasTree,
                ThirdUpgrade));
            _actions.Add(Factory.WaitingForStateUpgradeCommand(LocationUpgradeID.UP_Attic_ChristmasTree,
                LocationUpgradeState.InProgress));
            _actions.Add(Factory.ChangeQuestCommand(
                QuestId,
                QuestTitles,
                QuestDescriptions[8],
                InteractiveObjectID.UP_Attic_ChristmasTree));
            _actions.Add(Factory.WaitingForStateUpgradeCommand(LocationUpgradeID.UP_Attic_ChristmasTree,
                LocationUpgradeState.Finished));
            _actions.Add(Factory.ChangeQuestCommand(
                QuestId,
                QuestTitles,
                QuestDescriptions[9],
                InteractiveObjectID.UP_Attic_ChristmasTree));
            _actions.Add(Factory.AddMessageToPlayer(new Message(
                QuestId,
                InteractiveObjectID.UP_Attic_ChristmasTree.ToString(),
                RecencyStatus.New,
                Messages[3])));
            // The earlier stages wait for Ready, but the last one waits for Complete before the
            // quest ends.
            _actions.Add(Factory.WaitingForStateUpgradeCommand(LocationUpgradeID.UP_Attic_ChristmasTree,
                LocationUpgradeState.Complete));
            _actions.Add(Factory.RemoveMessageFromPlayer(QuestId));
            // The quest entry is removed before FinalDialog and the reward, and the tree is hidden
            // after them.
            _actions.Add(Factory.RemoveQuestCommand(QuestId));
            foreach (var dd in FinalDialog) {
                _actions.Add(Factory.ShowDialogCommand(dd.Text, dd.IsSelfMessage, dd.IsPhoneMessage,
                    dd.Id));
            }

            _actions.Add(Factory.GiveRewardCommand(Reward));
            _actions.Add(Factory.SetVisibleInteractiveObjectCommand(
                InteractiveObjectID.UP_Attic_ChristmasTree,
                false));
            // The list ends by waiting for a fixed calendar date.
            _actions.Add(Factory.WaitForDateTimeCommand(new DateTime(2017, 01, 26)));
            Execute();
        }

        /// <summary>
        /// Runs SetUpgradeAsCompleteCommand at once through its own Execute, without queueing it in
        /// _actions, so the tree's upgrade is marked complete as soon as this override is called.
        /// </summary>
        public override void ExtraAbortOperations() {
            Factory.SetUpgradeAsCompleteCommand(LocationUpgradeID.UP_Attic_ChristmasTree).Execute();
        }
    }
}
