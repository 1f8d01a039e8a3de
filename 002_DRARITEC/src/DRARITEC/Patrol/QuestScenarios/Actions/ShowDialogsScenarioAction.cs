using System;
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.QuestScenarios.Editor;

using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    /// <summary>
    /// Show dialogue mediator action
    /// </summary>
    public class ShowDialogsScenarioAction : ScenarioBaseAction
    {
        /// <summary>
        /// Message text
        /// </summary>
        public MessageData[] Messages;
        /// <summary>
        /// The index is reset on each enter, so the action always starts from the first
        /// message.
        /// </summary>
        private int _currentExecIndex;

        [Dependency]
        public DialogueMediator DialogueMediator
        {
            get;
            set;
        }

        /// <summary>
        /// Messages must hold at least one entry. An empty array makes this index out of range.
        /// </summary>
        public override void OnDerivedEnter()
        {
            DialogueMediator.ContinueButtonClicked += OnContinueButtonClicked;
            _currentExecIndex = 0;
            ShowMessage(Messages[_currentExecIndex]);
        }

        public override void OnDerivedExit()
        {
            DialogueMediator.ContinueButtonClicked -= OnContinueButtonClicked;
        }

        private void OnContinueButtonClicked()
        {
            // Each click moves to the next message. After the last one, the action finishes.
            _currentExecIndex++;
            if (_currentExecIndex < Messages.Length)
            {
                // The current message is hidden before the next one is shown.
                DialogueMediator.Hide();
                ShowMessage(Messages[_currentExecIndex]);
            }
            else
            {
                DialogueMediator.ContinueButtonClicked -= OnContinueButtonClicked;
                Finish();
            }
        }

        private void ShowMessage(MessageData msg)
        {
            DialogueMediator.ShowMessage(msg.InteractiveObjectID, msg.Text, msg.SelfMessage, msg.PhoneMessage);
        }

        public override bool ExecuteAtLoad
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returning true keeps this action from overwriting the saved state name.
        /// </summary>
        public override bool IgnoreSaving
        {
            get
            {
                return true;
            }
        }
    }

    /// <summary>
    /// One gaz message
    /// </summary>
    [Serializable]
    public sealed class MessageData
    {
        /// <summary>
        /// Message text
        /// </summary>
        public string Text;

        /// <summary>
        /// Show message in Self
        /// </summary>
        public bool SelfMessage;

        /// <summary>
        /// Show message in Phone
        /// </summary>
        public bool PhoneMessage;

        /// <summary>
        /// Interactive object id
        /// </summary>
        [FilteredEnum]
        public InteractiveObjectID InteractiveObjectID;
    }
}
