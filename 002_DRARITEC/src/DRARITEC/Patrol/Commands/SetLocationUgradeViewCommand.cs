/*
 * Forces a click on one interactive object through the interactive objects manager, passing
 * ignoreDistance along, and completes at once.
 */
using System;
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.UI;
using UnityDI;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Patrol.Commands
{
    public class SetLocationUgradeViewCommand : ICommand
    {
        private readonly InteractiveObjectID _interactiveObjectId;
        private readonly bool _ignoreDistance;

        public event Action Done = () => { };

        [Dependency]
        public IInteractiveObjectsManager InteractiveObjectsManager { private get; set; }

        /// <summary>
        /// No BuildUp here: InteractiveObjectsManager is injected only when something else, such as
        /// CommandsFactory, builds this object up.
        /// </summary>
        public SetLocationUgradeViewCommand(InteractiveObjectID interactiveObjectId, bool ignoreDistance)
        {
            _ignoreDistance = ignoreDistance;
            _interactiveObjectId = interactiveObjectId;
        }

        public void Execute()
        {
            InteractiveObjectsManager.ForceClick(_interactiveObjectId, _ignoreDistance);
            Done();
        }

        public void Undo()
        {
        }
    }
}
