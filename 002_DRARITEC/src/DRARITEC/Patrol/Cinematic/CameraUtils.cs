/*
 * Finds the SceneObject under a screen point by raycasting from the camera, with no distance
 * limit, against the given layer mask.
 */
using System;
using UnityEngine;
using UnityDI.SceneObjectBinding;
using UnityDI;

namespace DRARITEC.Patrol.Cinematic
{
    public static class CameraUtils
    {
        public static SceneObject FindGameObjectUnder(this Camera camera, Vector2 position, Int32 mask)
        {
            Vector3 collisionPos;
            return FindGameObjectUnder(camera, position, mask, out collisionPos);
        }

        public static SceneObject FindGameObjectUnder(this Camera camera, Vector2 position, Int32 mask, out Vector3 collisionPos)
        {
            var cpe = camera.GetComponent<CameraPerspectiveEditor>();
            // A CameraPerspectiveEditor on the camera, when present, supplies the ray instead of
            // the camera itself.
            var ray = (cpe != null)
                        ? cpe.ScreenPointToRay(position)
                        : camera.ScreenPointToRay(position);

            RaycastHit hit;
            if (!Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
            {
                collisionPos = Vector3.zero;
                return null;
            }
            collisionPos = hit.point;
            // A hit collider with no SceneObject on itself or a parent also yields null, but
            // collisionPos still holds the hit point.
            return hit.collider.GetComponentInParent<SceneObject>();
        }
    }
}
