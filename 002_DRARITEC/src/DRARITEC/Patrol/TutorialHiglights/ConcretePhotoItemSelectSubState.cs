/*
 * Tutorial sub-state that asks the player to pick a concrete photo item in attic storage. It shows
 * a hint first and only lights the item and listens to the attic customization mediator once the
 * dialogue's continue button is clicked. Picking an item moves on to ApplyChangesSubState, while
 * clearing the slot or zooming out goes back to ConcretePhotoStackSelectSubState in its waiting
 * mode.
 */
using DRARITEC.Patrol.Tutorial;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class ConcretePhotoItemSelectSubState : SubStateBase
    {
        public ConcretePhotoItemSelectSubState()
        {
        }

        protected override void Start()
        {
            _context.DialogueMediator.ContinueButtonClicked += OnDialogComplete;
            ShowHintWithComplete(TutorialMessage.AtticCustomsPressConcretePhotoItem);
        }

        public override void Dispose()
        {
            _context.SetParticlesEnabled(PointName.AtticStorageConcretePhotoToSelect, false);
            // Every handler added in Start or OnDialogComplete is removed here, so SetState can
            // replace this state at either step without leaving callbacks on the shared mediators.
            _context.DialogueMediator.ContinueButtonClicked -= OnDialogComplete;
            _context.AtticCustomizationMediator.OnAnyCollectableConcreteItemClicked -= OnPhotoSelected;
            _context.AtticCustomizationMediator.OnSlotCleared -= ClearFrameClicked;
            _context.AtticCustomizationMediator.OnSlotCustomizationCompleteWithZoomOut -= OnZoomOut;
        }

        private void OnPhotoSelected()
        {
            _context.SetState(new ApplyChangesSubState());
        }

        private void OnDialogComplete()
        {
            _context.SetParticlesEnabled(PointName.AtticStorageConcretePhotoToSelect, true);
            _context.AtticCustomizationMediator.OnAnyCollectableConcreteItemClicked += OnPhotoSelected;
            _context.AtticCustomizationMediator.OnSlotCleared += ClearFrameClicked;
            _context.AtticCustomizationMediator.OnSlotCustomizationCompleteWithZoomOut += OnZoomOut;
        }

        private void ClearFrameClicked()
        {
            _context.SetState(new ConcretePhotoStackSelectSubState(true));
        }

        private void OnZoomOut()
        {
            _context.SetState(new ConcretePhotoStackSelectSubState(true));
        }
    }
}
