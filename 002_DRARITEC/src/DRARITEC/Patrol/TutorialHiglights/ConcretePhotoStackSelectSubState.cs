/*
 * Tutorial sub-state that points the player at a concrete photo stack in attic storage. With
 * waitFornextStorageEnter false the hint appears at once. With true it waits until an item is
 * selected in storage or a zoom completes on a filled slot. After the hint's continue button the
 * stack particles turn on. Clicking a stack leads to ConcretePhotoItemSelectSubState, while
 * clearing the slot or zooming out restarts this state in waiting mode.
 */
using DRARITEC.Patrol.Tutorial;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class ConcretePhotoStackSelectSubState : SubStateBase
    {
        /// <summary>
        /// True when the hint must wait for the player to come back to storage rather than show
        /// right away.
        /// </summary>
        private readonly bool _waitFornextStorageEnter;

        public ConcretePhotoStackSelectSubState(bool waitFornextStorageEnter)
        {
            _waitFornextStorageEnter = waitFornextStorageEnter;
        }

        protected override void Start()
        {
            if (_waitFornextStorageEnter)
            {
                _context.AtticCustomizationMediator.OnAnyItemSelectedInStorage += StartDialog;
                _context.AtticCustomizationMediator.OnZoomComplete += OnZoomComplete;
            }
            else
                StartDialog();
        }

        public override void Dispose()
        {
            _context.SetParticlesEnabled(PointName.AtticStoragePhotoPackToSelect, false);
            _context.AtticCustomizationMediator.OnAnyCollectableStackClicked -= StackClicked;
            _context.AtticCustomizationMediator.OnSlotCleared -= ClearFrameClicked;
            _context.AtticCustomizationMediator.OnSlotCustomizationCompleteWithZoomOut -= OnZoomOut;
            _context.DialogueMediator.ContinueButtonClicked -= OnDialogComplete;
            _context.AtticCustomizationMediator.OnAnyItemSelectedInStorage -= StartDialog;
        }

        private void OnZoomComplete(bool isSlotNotEmpty)
        {
            // A zoom onto an empty slot keeps waiting: OnZoomComplete(false) returns with both
            // waiting handlers still attached.
            if (!isSlotNotEmpty)
                return;
            _context.AtticCustomizationMediator.OnAnyItemSelectedInStorage -= StartDialog;
            _context.AtticCustomizationMediator.OnZoomComplete -= OnZoomComplete;
            StartDialog();
        }

        private void StartDialog()
        {
            // Whichever trigger fires first, both waiting handlers are removed here, so a later
            // storage event cannot show the hint a second time.
            _context.AtticCustomizationMediator.OnZoomComplete -= OnZoomComplete;
            _context.AtticCustomizationMediator.OnAnyItemSelectedInStorage -= StartDialog;
            _context.DialogueMediator.ContinueButtonClicked += OnDialogComplete;
            ShowHintWithComplete(TutorialMessage.AtticCustomsPressConcretePhotoStack);
        }

        private void OnDialogComplete()
        {
            _context.SetParticlesEnabled(PointName.AtticStoragePhotoPackToSelect, true);
            _context.AtticCustomizationMediator.OnAnyCollectableStackClicked += StackClicked;
            _context.AtticCustomizationMediator.OnSlotCleared += ClearFrameClicked;
            _context.AtticCustomizationMediator.OnSlotCustomizationCompleteWithZoomOut += OnZoomOut;
        }

        private void StackClicked()
        {
            _context.SetState(new ConcretePhotoItemSelectSubState());
        }

        private void OnZoomOut()
        {
            _context.SetState(new ConcretePhotoStackSelectSubState(true));
        }

        private void ClearFrameClicked()
        {
            _context.SetState(new ConcretePhotoStackSelectSubState(true));
        }
    }
}
