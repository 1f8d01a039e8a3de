/*
 * Command that adds a plain text quest, unmarked, to QuestsModel and fires Done; Undo removes it
 * by id.
 */
using System;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using UnityDI;
using DRARITEC.Patrol.InteractiveObject;

namespace DRARITEC.Patrol.Commands
{
    public class AddTextQuestCommand : ICommand
    {
        string _id;
        string _title;
        string _description;
        InteractiveObjectID _interactiveObjectId;

        public AddTextQuestCommand(
            string id,
            string title,
            string description,
            InteractiveObjectID interactiveObjectId)
        {
            UnityDI.SceneObjectBinding.SceneObject.Builder.BuildUp(this);

            _id = id;
            _title = title;
            _description = description;
            _interactiveObjectId = interactiveObjectId;
        }

        public event Action Done = () => { };

        [Dependency]
        public QuestsModel QuestsModel { get; private set; }

        public void Execute()
        {
            // Mark is always false here; ChangeQuestCommand is the one that carries Mark over on
            // replacement.
            QuestsModel.AddNewTextQuest(_id, _title, _description, _interactiveObjectId, false);
            Done();
        }

        public void Undo()
        {
            QuestsModel.RemoveQuest(_id);
        }
    }
}
