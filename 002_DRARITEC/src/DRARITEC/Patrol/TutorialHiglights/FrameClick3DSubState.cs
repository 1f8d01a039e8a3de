/*
 * Sub-state that asks the player to tap the 3D frame in the attic. After the hint's continue is
 * clicked, the frame particles light and any completed zoom advances to
 * ConcreteFrameSelectSubState. Ending customization sends the tutorial back to EnterCustomSubState
 * without repeating its dialogue.
 */
using DRARITEC.Patrol.Tutorial;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class FrameClick3DSubState : SubStateBase
    {
        public FrameClick3DSubState()
        {
        }

        protected override void Start()
        {
            _context.DialogueMediator.ContinueButtonClicked += OnDialogComplete;
            ShowHintWithComplete(TutorialMessage.AtticCustomsPress3dFrame);
        }

        public override void Dispose()
        {
            _context.SetParticlesEnabled(PointName.AtticTutorialFrame3d, false);
            _context.AtticCustomizationMediator.OnZoomComplete -= OnClick;
            _context.AtticCustomizationMediator.OnCustomizationEnded -= OnCustomizationExit;
            _context.DialogueMediator.ContinueButtonClicked -= OnDialogComplete;
        }

        /// <summary>
        /// The zoom result flag is not read, so zooming onto either an empty or a filled slot
        /// advances.
        /// </summary>
        private void OnClick(bool isSlotNotEmpty)
        {
            _context.SetState(new ConcreteFrameSelectSubState());
        }

        private void OnDialogComplete()
        {
            _context.SetParticlesEnabled(PointName.AtticTutorialFrame3d, true);
            _context.AtticCustomizationMediator.OnZoomComplete += OnClick;
            _context.AtticCustomizationMediator.OnCustomizationEnded += OnCustomizationExit;
        }

        private void OnCustomizationExit()
        {
            _context.SetState(new EnterCustomSubState(false));
        }
    }
}
