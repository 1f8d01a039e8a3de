/*
 * Replaces the injected main camera's settings with those of AtticCamera while this object lives,
 * and restores the original settings when it is destroyed.
 */
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.Cinematic
{
    public class CameraAtticStartPosition : SceneObject, IDependent
    {
        [Dependency]
        public Camera Camera
        {
            get;
            private set;
        }
        [SerializeField]
        public Camera AtticCamera;
        private Camera _cacheCamera;

        public void OnInjected()
        {
            GameObject tempObj = new GameObject();
            tempObj.transform.SetParent(transform);
            _cacheCamera = tempObj.AddComponent<Camera>();
            _cacheCamera.enabled = false;
            // The backup must be copied before the next line overwrites the main camera; it is
            // disabled so it does not render.
            _cacheCamera.CopyFrom(this.Camera);
            Camera.CopyFrom(AtticCamera);


        }

        void OnDestroy()
        {
            if (this.Camera != null)
            {
                // Unity's null check is also true for a destroyed camera, so in that case nothing
                // is restored.
                this.Camera.CopyFrom(_cacheCamera);
            }
        }

    }
}
