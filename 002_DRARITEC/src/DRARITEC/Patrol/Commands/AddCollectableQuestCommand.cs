/*
 * Command that adds a collectible quest with the given targets, unmarked, to QuestsModel and then
 * fires Done. Undo removes the quest by id. QuestsModel is expected to come from the
 * Builder.BuildUp call in the constructor, since nothing else in the class sets it.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using UnityDI;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.Items;
using UnityEngine;
using DRARITEC.Patrol.Data.Definition;

namespace DRARITEC.Patrol.Commands
{
    public class AddCollectableQuestCommand : ICommand
    {
        readonly string _id;
        readonly string _title;
        readonly string _description;
        readonly InteractiveObjectID _interactiveObjectId;
        readonly List<CollectibleParam> _collectibleParams;

        public AddCollectableQuestCommand(
            string id,
            string title,
            string description,
            InteractiveObjectID interactiveObjectId,
            List<CollectibleParam> collectibleParams)
        {
            UnityDI.SceneObjectBinding.SceneObject.Builder.BuildUp(this);

            _id = id;
            _title = title;
            _description = description;
            _interactiveObjectId = interactiveObjectId;
            _collectibleParams = collectibleParams;

        }

        public event Action Done = () => { };

        [Dependency]
        public QuestsModel QuestsModel { get; private set; }

        public void Execute()
        {
            // Unlike the template and waiting commands, this does not check for an existing quest
            // with the id and always passes false for Mark.
            QuestsModel.AddNewCollectibleQuest(_id, _title, _description, _interactiveObjectId, _collectibleParams, false);
            Done();
        }

        public void Undo()
        {
            QuestsModel.RemoveQuest(_id);
        }
    }
}
