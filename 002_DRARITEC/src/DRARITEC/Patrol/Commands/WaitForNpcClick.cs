/*
 * Completes when a given interactive object is clicked. Execute registers a click listener with
 * the interactive objects manager, and the first click removes that listener and raises Done. Undo
 * removes the listener if the command is dropped before any click.
 */
using System;
using DRARITEC.Patrol.InteractiveObject;
using UnityDI;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Patrol.Commands
{
    public class WaitForNpcClick : ICommand
    {
        private readonly InteractiveObjectID _idToClick;
        private event Action DoneEvent;
        public event Action Done
        {
            add { DoneEvent += value; }
            remove { DoneEvent -= value; }
        }

        [Dependency]
        public IInteractiveObjectsManager InteractiveObjectsManager { private get; set; }

        public WaitForNpcClick(InteractiveObjectID idToClick)
        {
            SceneObject.Builder.BuildUp(this);
            _idToClick = idToClick;
        }
        
        public void Execute()
        {
            InteractiveObjectsManager.SubscribeClickListener(_idToClick, OnPersonClick);
        }

        public void Undo()
        {
            InteractiveObjectsManager.UnsubscribeClickListener(_idToClick, OnPersonClick);
        }

        private void OnPersonClick()
        {
            // Removing the listener before raising Done makes the command finish only once per
            // Execute, even if more clicks follow.
            InteractiveObjectsManager.UnsubscribeClickListener(_idToClick, OnPersonClick);
            DoneEvent();
        }
    }
}
