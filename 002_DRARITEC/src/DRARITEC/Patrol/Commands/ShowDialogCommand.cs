/*
 * Shows a dialogue message for an interactive object and completes only when the dialogue's
 * continue button is clicked. Done is raised from the continue-button handler, not from Execute.
 */
using System;
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.InteractiveObject;
using UnityDI;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Patrol.Commands
{
    public class ShowDialogCommand : ICommand
    {
        private readonly string _text;
        private readonly bool _selfMessage;
        private readonly bool _phoneMessage;
        private readonly InteractiveObjectID _interactiveObjectPerfID;

        public event Action Done = () => { };

        [Dependency]
        public DialogueMediator DialogueMediator { get; set; }

        public ShowDialogCommand(string text, bool selfMessage, bool phoneMessage,
            InteractiveObjectID interactiveObjectPerfID)
        {
            SceneObject.Builder.BuildUp(this);
            _text = text;
            _selfMessage = selfMessage;
            _phoneMessage = phoneMessage;
            _interactiveObjectPerfID = interactiveObjectPerfID;
        }

        public void Execute()
        {
            // The handler is attached before the message is shown, so it is in place by the time
            // the continue button can be pressed.
            DialogueMediator.ContinueButtonClicked += CompleteButtonClicked;
            DialogueMediator.ShowMessage(_interactiveObjectPerfID, _text, _selfMessage, _phoneMessage);
        }

        public void Undo()
        {
            DialogueMediator.ContinueButtonClicked -= CompleteButtonClicked;
        }

        private void CompleteButtonClicked()
        {
            // Detaching first means this command finishes once; later continue clicks for other
            // dialogues do not reach it.
            DialogueMediator.ContinueButtonClicked -= CompleteButtonClicked;
            Done();
        }
    }
}
