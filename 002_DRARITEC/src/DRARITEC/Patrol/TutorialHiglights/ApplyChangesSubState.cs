/*
 * Tutorial step that shows the apply-changes hint and, once its dialogue is continued, highlights
 * the apply button. Completing customization with zoom-out then moves to TutorialCompleteSubState,
 * while clearing a slot goes back to ConcretePhotoStackSelectSubState with true.
 */
using DRARITEC.Patrol.Tutorial;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class ApplyChangesSubState : SubStateBase
    {
        protected override void Start()
        {
            _context.DialogueMediator.ContinueButtonClicked += OnDialogComplete;
            ShowHintWithComplete(TutorialMessage.AtticCustomsApplyChanges);
        }

        public override void Dispose()
        {
            // Removes every handler, even ones never attached; removing an absent handler does
            // nothing.
            _context.DialogueMediator.ContinueButtonClicked -= OnDialogComplete;

            _context.AtticCustomizationMediator.OnSlotCustomizationCompleteWithZoomOut -= OnApplyChangesClick;
            _context.SetParticlesEnabled(PointName.AtticCustomizationApplyChangesButton, false);
            _context.AtticCustomizationMediator.OnSlotCleared -= ClearFrameClicked;
        }

        private void OnDialogComplete()
        {
            _context.SetParticlesEnabled(PointName.AtticCustomizationApplyChangesButton, true);

            // These are subscribed only here, so clicks made before the dialogue is continued do
            // not advance the tutorial.
            _context.AtticCustomizationMediator.OnSlotCustomizationCompleteWithZoomOut += OnApplyChangesClick;
            _context.AtticCustomizationMediator.OnSlotCleared += ClearFrameClicked;
        }

        private void OnApplyChangesClick()
        {
            _context.SetState(new TutorialCompleteSubState());
        }

        private void ClearFrameClicked()
        {
            _context.SetState(new ConcretePhotoStackSelectSubState(true));
        }
    }
}
