/*
 * Replaces an existing quest with a new one under the same id, keeping its Mark flag. The
 * constructor overload used sets the quest type: text, waiting with a cooldown, or collectible
 * with targets. Execute removes the old quest and adds the new kind, then fires Done. QuestsModel
 * must be set before Execute, since no assignment to it appears in this class.
 */
using System;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using UnityDI;
using System.Collections.Generic;
using DRARITEC.Patrol.InteractiveObject;

namespace DRARITEC.Patrol.Commands
{
    public class ChangeQuestCommand : ICommand
    {
        readonly string _id;
        readonly string _questTitle;
        readonly string _questDescription;
        readonly InteractiveObjectID _interactiveObjectId;
        /// <summary>
        /// Set only by the constructors, one value each, so Execute always takes one of the three
        /// named branches.
        /// </summary>
        QuestType _questType;
        readonly List<CollectibleParam> _collectibleParams;
        readonly CooldownParam _cooldownParam;

        public ChangeQuestCommand(
            string id, 
            string questTitle,
            string questDescription,
            InteractiveObjectID interactiveObjectId)
        {
            _id = id;
            _questTitle = questTitle;
            _questDescription = questDescription;
            _interactiveObjectId = interactiveObjectId;
            _questType = QuestType.TextDescription;
        }

        public ChangeQuestCommand(
            string id, 
            string questTitle,
            string questDescription,
            InteractiveObjectID interactiveObjectId,
            CooldownParam cooldownParam)
        {
            _id = id;
            _questTitle = questTitle;
            _questDescription = questDescription;
            _interactiveObjectId = interactiveObjectId;
            _questType = QuestType.WaitTime;
            _cooldownParam = cooldownParam;
        }

        public ChangeQuestCommand(
            string id,
            string questTitle,
            string questDescription,
            InteractiveObjectID interactiveObjectId,
            List<CollectibleParam> collectibleParams)
        {
            _id = id;
            _questTitle = questTitle;
            _questDescription = questDescription;
            _interactiveObjectId = interactiveObjectId;
            _questType = QuestType.Collect;
            _collectibleParams = collectibleParams;
        }

        public event Action Done = () => { };

        [Dependency]
        public QuestsModel QuestsModel { get; private set; }

        public void Execute()
        {
            // A quest with this id must already exist, because its Mark is read before the
            // removal.
            bool mark = QuestsModel.GetQuestById(_id).Mark;
            QuestsModel.RemoveQuest(_id);

            switch (_questType)
            {
                case QuestType.Collect:
                    QuestsModel.AddNewCollectibleQuest(_id, _questTitle, _questDescription, _interactiveObjectId, _collectibleParams, mark);
                    break;
                case QuestType.TextDescription:
                    QuestsModel.AddNewTextQuest(_id, _questTitle, _questDescription, _interactiveObjectId, mark);
                    break;
                case QuestType.WaitTime:
                    QuestsModel.AddNewCooldownQuest(_id, _questTitle, _questDescription, _interactiveObjectId, _cooldownParam, mark);
                    break;
                default:
                    break;
            }
            
            Done();
        }

        /// <summary>
        /// Undo only removes the quest; the quest that was replaced is not restored.
        /// </summary>
        public void Undo()
        {
            QuestsModel.RemoveQuest(_id);
        }
    }
}
