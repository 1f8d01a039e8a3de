/*
 * Command that adds one message to MessagesModel and fires Done; Undo removes it by the message's
 * Id.
 */
using System;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using UnityDI;

namespace DRARITEC.Patrol.Commands
{
    public class AddMessageToPlayer : ICommand
    {
        readonly Message _message;

        public AddMessageToPlayer(Message msg)
        {
            UnityDI.SceneObjectBinding.SceneObject.Builder.BuildUp(this);
            _message = msg;
        }

        public event Action Done = () => { };

        [Dependency]
        public MessagesModel MessagesModel { get; private set; }

        public void Execute()
        {
            MessagesModel.AddMessage(_message);
            Done();
        }

        public void Undo()
        {
            MessagesModel.RemoveMessage(_message.Id);
        }
    }
}
