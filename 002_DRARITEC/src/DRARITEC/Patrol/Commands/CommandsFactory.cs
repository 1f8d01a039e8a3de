/*
 * Builds each game command used here. Every method creates one concrete command from its
 * arguments, runs it through SceneObject.Builder.BuildUp so its [Dependency] properties are filled
 * from the scene container, and returns it typed as ICommand. The factory keeps no state, so calls
 * can come in any order and each returns a new object. Nothing here runs a command: the caller
 * still calls Execute and, for the commands shown, waits on Done. Many command constructors
 * already call BuildUp on themselves, so the factory repeats it for them. For
 * SetLocationUgradeViewCommand and SetUpgradeAsCompleteCommand, whose constructors do not, it is
 * the only BuildUp.
 */
using System.Collections.Generic;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Definition.Quest;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.UI;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Patrol.Commands
{
    /// <summary>
    /// Holds no fields, since all wiring goes through the static SceneObject.Builder, so any
    /// instance produces the same commands.
    /// </summary>
    public class CommandsFactory
    {
        public ICommand AddMessageToPlayer(Message message)
        {
            var command = new AddMessageToPlayer(message);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        public ICommand WaitForNpcClick(InteractiveObjectID interactiveObjectID)
        {
            var command = new WaitForNpcClick(interactiveObjectID);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        /// <summary>
        /// The id is only stored here; the message itself is looked up when the returned command
        /// executes.
        /// </summary>
        public ICommand RemoveMessageFromPlayer(string id)
        {
            var command = new RemoveMessageFromPlayer(id);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        /// <summary>
        /// The returned command does not finish inside Execute; it raises Done only after the
        /// dialogue's continue button is clicked.
        /// </summary>
        public ICommand ShowDialogCommand(string dialog, bool selfMessage, bool phoneMessage,
            InteractiveObjectID interactiveObjectID)
        {
            var command = new ShowDialogCommand(dialog, selfMessage, phoneMessage, interactiveObjectID);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        public ICommand AddQuestBySeasonQuestTemplate(SeasonQuest seasonQuest, string id,
            InteractiveObjectID interactiveObjectID)
        {
            var command = new AddQuestBySeasonQuestTemplate(seasonQuest, id, interactiveObjectID);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        public ICommand WaitForCompleteQuest(string id)
        {
            var command = new WaitForCompleteQuest(id);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        /// <summary>
        /// Executing the result takes the quest's collectible items out of the inventory; the quest
        /// with this id is read at Execute time, not here.
        /// </summary>
        public ICommand PassQuest(string id)
        {
            var command = new PassQuest(id);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        public ICommand AddTextQuestCommand(string id, string title, string description,
            InteractiveObjectID interactiveObjectId)
        {
            var command = new AddTextQuestCommand(id, title, description, interactiveObjectId);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        /// <summary>
        /// Uses the id-only constructor, so the command's stored title, description and interactive
        /// object stay at their defaults, and its Undo re-adds a text quest from those values.
        /// </summary>
        public ICommand RemoveQuestCommand(string id)
        {
            var command = new RemoveQuestCommand(id);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        public ICommand AddWaitingQuestCommand(string id, string title, string description,
            InteractiveObjectID interactiveObjectId)
        {
            var command = new AddWaitingQuestCommand(id, title, description, interactiveObjectId);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        public ICommand WaitingForCooldawnQuestCommandd(string id)
        {
            var command = new WaitingForCooldownQuestCommand(id);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        /// <summary>
        /// The amount is chosen at Execute time from the season quest reward table, indexed by the
        /// current quest's reward position, and is logged to statistics.
        /// </summary>
        public ICommand GiveRewardCommand()
        {
            var command = new GiveRewardCommand();
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        /// <summary>
        /// Grants exactly val soft currency, with no table lookup and no statistics event.
        /// </summary>
        public ICommand GiveRewardCommand(int val)
        {
            var command = new GiveRewardCommand(val);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        /// <summary>
        /// The command shows the panel on Execute and hides the same panel on Undo.
        /// </summary>
        public ICommand ShowGuiCommand(GuiPanelID guiPanelId)
        {
            var command = new ShowGuiCommand(guiPanelId);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        public ICommand AddCollectableQuestCommand(string id, string title, string description,
            InteractiveObjectID interactiveObjectId, List<CollectibleParam> collectibleParams)
        {
            var command = new AddCollectableQuestCommand(id, title, description, interactiveObjectId,
                collectibleParams);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        public ICommand WaitingForStateUpgradeCommand(LocationUpgradeID locationUpgradeId,
            LocationUpgradeState locationUpgradeState)
        {
            var command = new WaitingForStateUpgradeCommand(locationUpgradeId, locationUpgradeState);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        /// <summary>
        /// SetLocationUgradeViewCommand does not build itself up, so this BuildUp is what supplies
        /// its interactive objects manager. Constructing it directly with new leaves that property
        /// null.
        /// </summary>
        public ICommand SetLocationUgradeViewCommand(InteractiveObjectID id, bool ignoreDistance)
        {
            var command = new SetLocationUgradeViewCommand(id, ignoreDistance);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        /// <summary>
        /// Undo of the returned command applies the opposite of visible rather than the object's
        /// earlier state.
        /// </summary>
        public ICommand SetVisibleInteractiveObjectCommand(InteractiveObjectID id, bool visible)
        {
            var command = new SetVisibleInteractiveObjectCommand(id, visible);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        /// <summary>
        /// The dictionary is stored by reference, so changes made to it before Execute show up in
        /// the logged event.
        /// </summary>
        public ICommand SendLogEventCommand(string actionName, Dictionary<string, string> val)
        {
            var command = new SendLogEventCommand(actionName, val);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        /// <summary>
        /// The three ChangeQuestCommand overloads differ only in their last argument, which is
        /// handed unchanged to the matching ChangeQuestCommand constructor.
        /// </summary>
        public ICommand ChangeQuestCommand(string id, string title, string description,
            InteractiveObjectID interactiveObjectId)
        {
            var command = new ChangeQuestCommand(id, title, description, interactiveObjectId);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        public ICommand ChangeQuestCommand(string id, string title, string description,
            InteractiveObjectID interactiveObjectId, List<CollectibleParam> collectibleParams)
        {
            var command = new ChangeQuestCommand(id, title, description, interactiveObjectId, collectibleParams);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        public ICommand ChangeQuestCommand(string id, string title, string description,
            InteractiveObjectID interactiveObjectId, CooldownParam cooldownParam)
        {
            var command = new ChangeQuestCommand(id, title, description, interactiveObjectId, cooldownParam);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        public ICommand WaitForDateTimeCommand(global::System.DateTime time)
        {
            var command = new WaitForDateTimeCommand(time);
            SceneObject.Builder.BuildUp(command);
            return command;
        }

        /// <summary>
        /// Like SetLocationUgradeViewCommand, this command gets its LocationUpgradesModel only from
        /// the factory's BuildUp.
        /// </summary>
        public ICommand SetUpgradeAsCompleteCommand(LocationUpgradeID id)
        {
            var command = new SetUpgradeAsCompleteCommand(id);
            SceneObject.Builder.BuildUp(command);
            return command;
        }
    }
}
