/*
 * Base for camera touch controllers. It caches the Camera before the base Awake and holds the
 * injected bounds and the distance subclasses project touches to.
 */
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;


namespace DRARITEC.Patrol.Cinematic.TouchControllers
{
    public abstract class CameraTouchController : SceneObject
    {
        [SerializeField] protected float _touchDistance = 800f;
        [Dependency] public CameraBounds Bounds { protected get; set; }

        protected Camera _camera;

        public override void Awake()
        {
            _camera = GetComponent<Camera>();
            base.Awake();
        }
    }
}
