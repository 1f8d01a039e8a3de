/*
 * Shows one dialogue message for the chosen interactive object and waits for the continue button.
 * The state finishes only on that click. Exiting early removes the handler.
 */
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.QuestScenarios.Editor;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    /// <summary>
    /// Show dialogue mediator action
    /// </summary>
    public class ShowDialogScenarioAction : ScenarioBaseAction
    {
        /// <summary>
        /// Message text
        /// </summary>
        public string Text;

        /// <summary>
        /// Show as self
        /// </summary>
        public bool SelfMessage;

        /// <summary>
        /// Forwarded to ShowMessage along with SelfMessage to choose how the message is presented.
        /// </summary>
        public bool PhoneMessage;

        /// <summary>
        /// Interactive object id
        /// </summary>
        [FilteredEnum]
        public InteractiveObjectID InteractiveObjectID;

        [Dependency]
        public DialogueMediator DialogueMediator
        {
            get;
            set;
        }

        public override void OnDerivedEnter()
        {
            // Subscribes before showing, so a click can never arrive before the handler is
            // attached.
            DialogueMediator.ContinueButtonClicked += OnContinueButtonClicked;
            DialogueMediator.ShowMessage(InteractiveObjectID, Text, SelfMessage, PhoneMessage);
        }

        public override void OnDerivedExit()
        {
            DialogueMediator.ContinueButtonClicked -= OnContinueButtonClicked;
        }

        /// <summary>
        /// Unsubscribes first, so one click finishes the state once.
        /// </summary>
        private void OnContinueButtonClicked()
        {
            DialogueMediator.ContinueButtonClicked -= OnContinueButtonClicked;
            Finish();
        }
    }
}
