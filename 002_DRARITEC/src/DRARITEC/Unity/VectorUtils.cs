/*
 * Static vector helpers for linear interpolation, building a direction from an angle, triangle
 * area and approximate direction equality.
 */
namespace DRARITEC.Unity {
    using UnityEngine;
    using Math = System.Math;

    public static class VectorUtils {
        public const float VectorEqualityEpsilon = 0.001f;

        /// <summary>
        /// Maps v from [x1, x2] to [y1, y2] without clamping: with x1=10 and x2=20, v=15 gives the
        /// midpoint and v=30 gives y2+(y2−y1). Passing x1 equal to x2 divides by zero.
        /// </summary>
        public static Vector3 Linear(float v, float x1, float x2, Vector3 y1, Vector3 y2) {
            return (y2 - y1) * (v - x1) / (x2 - x1) + y1;
        }
        public static Vector3 LinearClamp(float v, float x1, float x2, Vector3 y1, Vector3 y2) {
            return (y2 - y1) * Mathf.Clamp01((v - x1) / (x2 - x1)) + y1;
        }


        /// <summary>
        /// The angle is in radians, since Mathf.Cos and Mathf.Sin use radians.
        /// </summary>
        public static Vector2 MakeByAngle(float angle, float magnitude = 1) {
            return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * magnitude;
        }


        /// <summary>
        /// Uses Heron's formula; for a 3-4-5 triangle, p=6 and the area is √(6·3·2·1)=6. Rounding
        /// on a degenerate triangle can make the product slightly negative, which gives NaN.
        /// </summary>
        public static float TriangleArea(Vector2 pt1, Vector2 pt2, Vector2 pt3) {
            float a, b, c, p;

            a = (pt2 - pt1).magnitude;
            b = (pt3 - pt2).magnitude;
            c = (pt1 - pt3).magnitude;
            p = (a + b + c) * 0.5f;

            return Mathf.Sqrt(p * (p - a) * (p - b) * (p - c));
        }

        /// <summary>
        /// Compares direction only: (1,0,0) equals (5,0,0). An epsilon of 0.001 allows about 2.6°
        /// between the two. A zero vector normalizes to zero, gives a dot product of 0 and so
        /// returns false.
        /// </summary>
        public static bool Equals(Vector3 v, Vector3 other, float epsilon) {
            return Vector3.Dot(v.normalized, other.normalized) >= 1f - epsilon;
        }

        public static bool Equals(Vector3 v, Vector3 other) {
            return VectorUtils.Equals(v, other, VectorEqualityEpsilon);
        }
    }
}
