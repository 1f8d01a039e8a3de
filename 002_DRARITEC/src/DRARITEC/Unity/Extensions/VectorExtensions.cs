/*
 * Extension helpers for UnityEngine vectors that map between the 2D xy plane and the 3D xz ground
 * plane, replace one component, rotate 2D vectors, and transform sequences of points. Vector2 and
 * Vector3 are structs, so every method returns a new value and never changes the caller's vector.
 * The sequence methods use yield, so no work runs until the result is enumerated, and each new
 * enumeration walks the source again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.Extensions
{
    public static class VectorExtensions
    {
        /// <summary>
        /// The 2D y goes into 3D z with height 0, so (1, 2) becomes (1, 0, 2).
        /// </summary>
        public static Vector3 XyToXz(this Vector2 vector)
        {
            return new Vector3(vector.x, 0, vector.y);
        }

        public static Vector3 XyToXz(this Vector2 vector, float y)
        {
            return new Vector3(vector.x, y, vector.y);
        }

        /// <summary>
        /// Inverse of XyToXz: the height y is dropped, so (1, 5, 2) becomes (1, 2).
        /// </summary>
        public static Vector2 XzToXy(this Vector3 vector)
        {
            return new Vector2(vector.x, vector.z);
        }

        public static Vector3 SetX(this Vector3 vector, float x)
        {
            return new Vector3(x, vector.y, vector.z);
        }

        public static Vector3 SetY(this Vector3 vector, float y)
        {
            return new Vector3(vector.x, y, vector.z);
        }

        public static Vector3 SetZ(this Vector3 vector, float z)
        {
            return new Vector3(vector.x, vector.y, z);
        }

        /// <summary>
        /// Uses Unity's implicit Vector2-to-Vector3 conversion, which sets z to 0 rather than
        /// mapping onto the xz plane as XyToXz does.
        /// </summary>
        public static IEnumerable<Vector3> To3(this IEnumerable<Vector2> vectors)
        {
            foreach (Vector2 vector in vectors)
            {
                yield return vector;
            }
        }

        /// <summary>
        /// The implicit Vector3-to-Vector2 conversion keeps x and y and drops z, unlike XzToXy,
        /// which keeps z.
        /// </summary>
        public static IEnumerable<Vector2> To2(this IEnumerable<Vector3> vectors)
        {
            foreach (Vector3 vector in vectors)
            {
                yield return vector;
            }
        }

        public static IEnumerable<Vector2> Translate(this IEnumerable<Vector2> vectors, Vector2 translation)
        {
            foreach (Vector2 vector in vectors)
            {
                yield return vector + translation;
            }
        }

        public static IEnumerable<Vector3> Translate(this IEnumerable<Vector3> vectors, Vector3 translation)
        {
            foreach (Vector3 vector in vectors)
            {
                yield return vector + translation;
            }
        }

        /// <summary>
        /// Multiplies component-wise, so (2, 3) scaled by (10, 0.5) gives (20, 1.5).
        /// </summary>
        public static IEnumerable<Vector2> Scale(this IEnumerable<Vector2> vectors, Vector2 scale)
        {
            foreach (Vector2 vector in vectors)
            {
                yield return Vector2.Scale(vector, scale);
            }
        }

        public static IEnumerable<Vector3> Scale(this IEnumerable<Vector3> vectors, Vector3 scale)
        {
            foreach (Vector3 vector in vectors)
            {
                yield return Vector3.Scale(vector, scale);
            }
        }

        /// <summary>
        /// Swaps the components and negates one, so (1, 0) becomes (0, -1).
        /// </summary>
        public static Vector2 Rotate90CW(this Vector2 v)
        {
            return new Vector2(v.y, -v.x);
        }

        public static Vector2 Rotate90CCW(this Vector2 v)
        {
            return new Vector2(-v.y, v.x);
        }

        /// <summary>
        /// Positive degrees turn counterclockwise: for 90, sin is 1 and cos is 0, so (1, 0) becomes
        /// (0, 1), as with Rotate90CCW.
        /// </summary>
        public static Vector2 Rotate(this Vector2 v, float degrees)
        {
            float sin = Mathf.Sin(degrees*Mathf.Deg2Rad);
            float cos = Mathf.Cos(degrees*Mathf.Deg2Rad);
            
            // The old x and y are copied first because v.x is overwritten before v.y is computed
            // from it.
            float tx = v.x;
            float ty = v.y;
            v.x = (cos*tx) - (sin*ty);
            v.y = (sin*tx) + (cos*ty);
            return v;
        }
    }
}
