/*
 * Chooses a navmesh destination one step from the character for a 2D input direction. GetPoint
 * tries the direction itself first. It then rotates it alternately by +10 and -10, +20 and -20,
 * and so on to ±90 through the Rotate extension. It keeps the first direction whose step passes
 * BestCandidate; if none passes, it returns the character's own position.
 */
using DRARITEC.Unity.Extensions;
using UnityEngine;

namespace DRARITEC.Patrol.Interactivity.Character
{
    public class PlayerNavigator : INavigator
    {
        private const float StepSize = 0.50f;
        private const int StepAngleCheck = 10;
        private const int MaxAngleCheck = 90;
        

        public Vector3 GetPoint(Vector3 charPos, Vector2 mouseDir)
        {
            Vector3 dest = charPos;

            Vector2 direction = mouseDir;

            Vector3 bestCandidate;
            
            if (BestCandidate(charPos, direction, out bestCandidate))
            {
                dest = bestCandidate;
            }
            else
            {
                for (int i = StepAngleCheck; i <= MaxAngleCheck; i += StepAngleCheck)
                {
                    if (BestCandidate(charPos, direction.Rotate(i), out bestCandidate))
                    {
                        dest = bestCandidate;
                        break;
                    }

                    if (BestCandidate(charPos, direction.Rotate(-i), out bestCandidate))
                    {
                        dest = bestCandidate;
                        break;
                    }
                }
            }


            return dest;
        }

     

        /// <summary>
        /// A step passes when the sampled navmesh point lies more than 0.45 from the character (0.9
        /// of the 0.5 step) and a complete path to the candidate is at most 1 long. The result is
        /// that path's last corner.
        /// </summary>
        private static bool BestCandidate(Vector3 charPos, Vector2 dir, out Vector3 bestCandidate)
        {
            bestCandidate = charPos;

            Vector3 candidate = charPos + new Vector3(dir.x , 0, dir.y) * StepSize;
            NavMeshHit hit;
            // Samples within radius 1 on area mask 1.
            if (NavMesh.SamplePosition(candidate, out hit, 1f, 1))
            {
                if ((charPos - hit.position).magnitude > StepSize*0.90f)
                {
                    var path = new NavMeshPath();
                    NavMesh.CalculatePath(charPos, candidate , 1, path);

                    if (NavMeshPathLength(path, out bestCandidate) <= 1f)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private static float NavMeshPathLength(NavMeshPath path, out Vector3 lastPoint)
        {
            Vector3[] pathCorners = path.corners;

            // Sums the corner-to-corner distances. An incomplete path returns float.MaxValue,
            // which always fails the caller's 1-unit check, and lastPoint is set to zero.
            if (path.status == NavMeshPathStatus.PathComplete)
            {
                float distance = 0f;
                for (int i = 0; i < pathCorners.Length - 1; i++)
                {
                    distance += (pathCorners[i] - pathCorners[i + 1]).magnitude;
                }

                lastPoint = pathCorners[pathCorners.Length - 1];

                return distance;
            }
            else
            {
                lastPoint = Vector3.zero;
                return float.MaxValue;
            }
        }
    }
}
