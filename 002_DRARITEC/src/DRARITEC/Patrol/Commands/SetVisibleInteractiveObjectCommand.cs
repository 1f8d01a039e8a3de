/*
 * Shows or hides one interactive object through the interactive objects manager and completes at
 * once.
 */
using System;
using DRARITEC.Patrol.InteractiveObject;
using UnityDI;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Patrol.Commands
{
    public class SetVisibleInteractiveObjectCommand:ICommand
    {
        private readonly InteractiveObjectID _interactiveObjectId;
        private readonly bool _visible;
        public event Action Done = () => { };

        [Dependency]
        public IInteractiveObjectsManager InteractiveObjectsManager { get; private set; }

        public SetVisibleInteractiveObjectCommand(InteractiveObjectID interactiveObjectId, bool visible)
        {
            SceneObject.Builder.BuildUp(this);
            _interactiveObjectId = interactiveObjectId;
            _visible = visible;
        }

        public void Execute()
        {
            InteractiveObjectsManager.SetIsVisible(_interactiveObjectId, _visible);
            Done();
        }

        /// <summary>
        /// Applies the opposite of _visible instead of a state saved before Execute. A command
        /// built with visible false makes the object visible on Undo, whatever it was beforehand.
        /// </summary>
        public void Undo()
        {
            InteractiveObjectsManager.SetIsVisible(_interactiveObjectId, !_visible);
        }
    }
}
