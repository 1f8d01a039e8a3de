/*
 * Removes a quest by id. Undo adds back a text quest built from the title, description and
 * interactive object supplied to the four-argument constructor.
 */
using System;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.InteractiveObject;
using UnityDI;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Patrol.Commands
{
    public class RemoveQuestCommand : ICommand
    {
        private string _id;
        private string _title;
        private string _description;
        private InteractiveObjectID _interactiveObjectId;

        public event Action Done = () => { };

        [Dependency]
        public QuestsModel QuestsModel { get; private set; }

        public RemoveQuestCommand(string id, string title, string description,
            InteractiveObjectID interactiveObjectId)
        {
            SceneObject.Builder.BuildUp(this);
            _id = id;
            _title = title;
            _description = description;
            _interactiveObjectId = interactiveObjectId;
        }

        /// <summary>
        /// Leaves _title, _description and _interactiveObjectId at their defaults, and Undo then
        /// passes those defaults on.
        /// </summary>
        public RemoveQuestCommand(string id)
        {
            SceneObject.Builder.BuildUp(this);
            _id = id;
        }

        public void Execute()
        {
            // Done is raised right after removal, because the command has nothing to wait for.
            QuestsModel.RemoveQuest(_id);
            Done();
        }

        public void Undo()
        {
            QuestsModel.AddNewTextQuest(_id, _title, _description, _interactiveObjectId, false);
        }
    }
}
