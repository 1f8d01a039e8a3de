/*
 * A scene object that turns taps from its assigned ActionTapProcessor into a Clicked event
 * carrying its ID and current world position. Awake hooks the tap processor. Start, which runs
 * after Awake, registers with the injected manager and applies the stored visible and active
 * flags. OnDestroy unregisters it. After registration, the manager drives visibility and the
 * active mark through SetIsVisible and SetIsActive.
 */
using System;

using DRARITEC.Patrol.UserInput.TouchHandler;

using UnityDI;
using UnityDI.SceneObjectBinding;

using UnityEngine;

namespace DRARITEC.Patrol.InteractiveObject {
    /// <summary>
    /// Унифицированное представление интерактивного объекта с событием Clicked
    /// а также оболочка для TapProcessor
    /// </summary>
    public abstract class InteractiveObject : SceneObject, IInteractiveObject {
        [SerializeField]
        private GameObject _activeMark;

        [SerializeField]
        protected InteractiveObjectID _id;

        [SerializeField]
        protected ActionTapProcessor _actionTapProcessor;

        /// <summary>
        /// Starting with an empty handler lets Invoke run safely before anyone subscribes; the
        /// manager subscribes when the object registers.
        /// </summary>
        public event Action<InteractiveObjectID, Vector3> Clicked = (x, y) => { };

        [Dependency]
        public IInteractiveObjectsManager InteractiveObjectsManager { protected get; set; }

        public InteractiveObjectID ID {
            get { return _id; }
        }

        public Vector3 Position {
            get { return transform.position; }
        }

        public override void Awake() {
            base.Awake();

            if (_actionTapProcessor != null) {
                _actionTapProcessor.OnTap += OnClick;
            }
            else {
                Debug.LogError("_actionTapProcessor is null");
            }
        }

        public void SetIsVisible(bool isVisible) {
            // Toggles the whole GameObject, so its children, including the active mark, go with
            // it.
            gameObject.SetActive(isVisible);
        }

        public void SetIsActive(bool isActive) {
            // The mark is optional; without it the active state has no visible effect.
            if (_activeMark != null) {
                _activeMark.SetActive(isActive);
            }
        }

        protected virtual void Start() {
            InteractiveObjectsManager.RegisterInteractiveObject(this);
            SetIsVisible(InteractiveObjectsManager.CheckIfVisible(_id));
            SetIsActive(InteractiveObjectsManager.CheckIfActive(_id));
        }

        protected virtual void OnDestroy() {
            InteractiveObjectsManager.UnregisterInteractiveObject(this);
        }

        /// <summary>
        /// The tapped GameObject is ignored, and the position is read at click time.
        /// </summary>
        private void OnClick(GameObject go) {
            Clicked.Invoke(ID, transform.position);
        }
    }
}
