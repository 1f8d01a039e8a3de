/*
 * Decides whether the tutorial help arrow shows and where it points. EnableArrow stores the
 * interactive object ID to track, and DisableArrow turns tracking off; both of these, injection,
 * and every OnRegisteredNpcChanged from the manager rerun ResearchTargets. The arrow shows only
 * when tracking is on and the manager yields a position for the ID, which then becomes
 * ArrowTarget.
 */
using System;
using DRARITEC.Patrol.InteractiveObject;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.Tutorial.ArrowPointer
{
    public class HelpArrowController : IDependent, IHelpArrowController
    {
        [Dependency]
        public IInteractiveObjectsManager InteractiveObjectsManager { get; set; }
        public bool IsArrowEnabled
        {
            get { return _arrowShouldShown; }
            // Raises OnEnableChanged on every assignment, even when the value is unchanged, so
            // listeners also pick up a new ArrowTarget.
            private set
            {
                _arrowShouldShown = value;
                OnEnableChanged();
            }
        }

        private InteractiveObjectID _interactiveObjectIDSelected;

        public Vector3 ArrowTarget
        {
            get
            {
                return _calculatedTarget;
            }
        }

        /// <summary>
        /// Whether tracking was requested; _arrowShouldShown holds the outcome that IsArrowEnabled
        /// exposes.
        /// </summary>
        private bool _arrowEnabled = false;

        private bool _arrowShouldShown;

        public event Action OnEnableChanged = delegate { };
        
        private Vector3 _calculatedTarget = new Vector3();

        public void DisableArrow()
        {
            _arrowEnabled = false;
            ResearchTargets();
        }

        public void EnableArrow(InteractiveObjectID interactiveObject)
        {
            _interactiveObjectIDSelected = interactiveObject;
            _arrowEnabled = true;

            ResearchTargets();
        }

        public void OnInjected()
        {
            InteractiveObjectsManager.OnRegisteredNpcChanged += ResearchTargets;

            ResearchTargets();
        }

        public void OnDispose()
        {
            // Must pair with the subscription in OnInjected, or the manager keeps calling into
            // this instance.
            InteractiveObjectsManager.OnRegisteredNpcChanged -= ResearchTargets;
        }

        private  void ResearchTargets()
        {
            if (!_arrowEnabled)
            {
                IsArrowEnabled = false;
                return;
            }

            if (!RecalculateTargetPosition())
            {
                IsArrowEnabled = false;
                return;
            }

            IsArrowEnabled = true;
        }

        private bool RecalculateTargetPosition()
        {
            Vector3 position = new Vector3();
            if (InteractiveObjectsManager == null) { return false; }
            if (InteractiveObjectsManager.GetNpcPositionOrTeleportIfExists(_interactiveObjectIDSelected, ref position))
            {
                // On failure the previous target position is kept, but the arrow is hidden.
                _calculatedTarget = position;
                return true;
            }
            
            return false;
        }
    }
}
