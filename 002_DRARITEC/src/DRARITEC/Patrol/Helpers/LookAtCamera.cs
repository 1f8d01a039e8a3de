/*
 * Turns this object to face the injected camera every frame. With _ignoreY set, the target is kept
 * at the object's own height, so it only turns around the vertical axis.
 */
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.Helpers
{
    public class LookAtCamera : SceneObject
    {
        [SerializeField]
        private bool _ignoreY;

        [Dependency]
        public Camera Camera { get; set; }

        public void Update()
        {
            var lookAt = Camera.transform.position;
            if (_ignoreY)
            {
                lookAt.y = transform.position.y;
            }
            transform.LookAt(lookAt);
        }
    }
}
