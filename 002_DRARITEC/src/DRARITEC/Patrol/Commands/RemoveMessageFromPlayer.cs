/*
 * Removes a player message by id and keeps that message so Undo can add it back.
 */
using System;
using System.Linq;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using UnityDI;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Patrol.Commands
{
    public class RemoveMessageFromPlayer : ICommand
    {
        public event Action Done = () => { };

        [Dependency]
        public MessagesModel MessagesModel { get; private set; }

        private readonly string _id;
        private Message _message;

        public RemoveMessageFromPlayer(string id)
        {
            SceneObject.Builder.BuildUp(this);
            _id = id;
            // Placeholder holding only the id, which Undo adds if Execute has not run.
            _message = new Message {Id = _id};
        }

        public void Execute()
        {
            // Captured before removal; FirstOrDefault gives null when no message has this id.
            _message = MessagesModel.Messages.FirstOrDefault(x => x.Id == _id);
            MessagesModel.RemoveMessage(_id);
            Done();
        }

        public void Undo()
        {
            MessagesModel.AddMessage(_message);
        }
    }
}
