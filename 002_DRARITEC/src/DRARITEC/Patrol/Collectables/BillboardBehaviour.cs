/*
 * Turns an object toward the injected camera every frame. With _simpleY it faces the camera;
 * otherwise its forward points away from it.
 */
using DG.Tweening;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.Collectables
{
    public class BillboardBehaviour : SceneObject
    {
        [SerializeField] private bool _simpleY;

        [Dependency] public Camera Camera { get; private set; }

        private void Update()
        {
            if (_simpleY)
            {
                transform.LookAt(Camera.transform.position);
            }
            else
            {
                // Mirrors the camera through the object: object at origin and camera at (0,0,-10)
                // give (0,0,10).
                transform.LookAt(2 * transform.position - Camera.transform.position);
            }
        }
    }
}
