/*
 * Tutorial step that asks the player to pick a frame from storage. After the hint's dialogue is
 * continued, it highlights the storage frame and waits: selecting any storage item moves to
 * ConcretePhotoStackSelectSubState with false, clearing a slot restarts this step, and finishing
 * customization with zoom-out returns to FrameClick3DSubState.
 */
using DRARITEC.Patrol.Tutorial;
using UnityEngine;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class ConcreteFrameSelectSubState : SubStateBase
    {
        protected override void Start()
        {
            _context.DialogueMediator.ContinueButtonClicked += OnDialogComplete;

            ShowHintWithComplete(TutorialMessage.AtticCustomsPressConcreteFrameInStorage);
        }

        public override void Dispose()
        {
            // Cleans up whether or not OnDialogComplete ever ran; unsubscribing handlers that were
            // never attached does nothing.
            _context.SetParticlesEnabled(PointName.AtticFrameInStorageTutor, false);

            _context.AtticCustomizationMediator.OnAnyItemSelectedInStorage -= OnAnyFrameClicked;
            _context.AtticCustomizationMediator.OnSlotCleared -= OnSlotCleared;
            _context.AtticCustomizationMediator.OnSlotCustomizationCompleteWithZoomOut -= OnCustomizationCanceled;
            _context.DialogueMediator.ContinueButtonClicked -= OnDialogComplete;
        }

        private void OnAnyFrameClicked()
        {
            _context.SetState(new ConcretePhotoStackSelectSubState(false));
        }

        private void OnCustomizationCanceled()
        {
            _context.SetState(new FrameClick3DSubState());
        }

        private void OnSlotCleared()
        {
            // Replaces itself with a fresh instance of this same step.
            _context.SetState(new ConcreteFrameSelectSubState());
        }

    public void OnDialogComplete()
    {
        _context.SetParticlesEnabled(PointName.AtticFrameInStorageTutor, true);

        _context.AtticCustomizationMediator.OnAnyItemSelectedInStorage += OnAnyFrameClicked;
        _context.AtticCustomizationMediator.OnSlotCleared += OnSlotCleared;
        _context.AtticCustomizationMediator.OnSlotCustomizationCompleteWithZoomOut += OnCustomizationCanceled;
    }
}
}
