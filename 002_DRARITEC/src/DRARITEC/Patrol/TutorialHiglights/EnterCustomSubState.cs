/*
 * First sub-state of the attic customization tutorial: it highlights the customization enter
 * button and moves to FrameClick3DSubState once that button is clicked. With withDialog true the
 * button is lit only after the hint's continue is clicked. With false it is lit at once, which is
 * how FrameClick3DSubState returns here after customization ends.
 */
using DRARITEC.Patrol.Tutorial;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class EnterCustomSubState : SubStateBase
    {
        private readonly bool _withDialog;

        public EnterCustomSubState(bool withDialog)
        {
            _withDialog = withDialog;
        }

        public override void Dispose()
        {
            _context.SetParticlesEnabled(PointName.AtticCustomizationEnterButton, false);
            _context.UnSubscribeForClickEvent(OnClick, PointName.AtticCustomizationEnterButton);
            _context.DialogueMediator.ContinueButtonClicked -= OnDialogComplete;
        }

        protected override void Start()
        {
            if (_withDialog)
            {
                _context.DialogueMediator.ContinueButtonClicked += OnDialogComplete;
                ShowHintWithComplete(TutorialMessage.AtticCustomsPressCustButton);
            }
            else
                OnDialogComplete();
        }

        private void OnClick()
        {
            _context.SetState(new FrameClick3DSubState());
        }

        /// <summary>
        /// Also runs directly from Start when no dialogue is wanted, so both paths arm the same
        /// highlight and click listener.
        /// </summary>
        public void OnDialogComplete()
        {
            _context.SetParticlesEnabled(PointName.AtticCustomizationEnterButton, true);
            _context.SubscribeForClickEvent(OnClick, PointName.AtticCustomizationEnterButton);
        }
    }
}
