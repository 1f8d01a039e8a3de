/*
 * Aims the camera at the configured Euler angles, then places it DistanceFromChar behind the
 * target along its new forward axis.
 */
using UnityEngine;

namespace Assets.Scripts.Camera
{
    public class CamStartPositionCorrection : MonoBehaviour
    {


        public GameObject Target;

        public Vector3 GlobalConstantRotation;

        public float DistanceFromChar;

        public void CorrectPos()
        {

            transform.rotation = Quaternion.Euler(GlobalConstantRotation.x, GlobalConstantRotation.y, GlobalConstantRotation.z);
            var targetPos = Target.transform.position;
            // Rotation is set first so that forward already reflects it. For example, angles
            // (90,0,0), distance 10 and a target at the origin give forward (0,-1,0) and a camera
            // at (0,10,0).
            var cameraPos = targetPos - (transform.forward.normalized * DistanceFromChar);
            transform.position = cameraPos;

        }
    }
}
