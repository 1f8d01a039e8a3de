using System;

namespace DRARITEC.Generic
{
    public static class MathUtils
    {
        /// <summary>
        /// Lower is 1 and Upper is 2 by implicit numbering, so they combine as distinct flags and
        /// Both is 3.
        /// </summary>
        [Flags]
        public enum IncludeBoundaries
        {
            None = 0,
            Lower,
            Upper,
            Both = Lower | Upper,
        }   

	    /// <summary>
	    /// Returns true only when v changed, so callers can tell a new minimum was found.
	    /// </summary>
	    public static bool UpdateMin(ref float v, float x)
	    {
		    if (x < v)
		    {
			    v = x;
			    return true;
		    }
		    return false;
	    }

	    public static bool UpdateMax(ref float v, float x)
	    {
		    if (x > v)
		    {
			    v = x;
			    return true;
		    }

		    return false;
	    }

	    public static bool UpdateMin(ref int v, int x)
	    {
		    if (x < v)
		    {
			    v = x;
			    return true;
		    }
		    return false;
	    }

	    public static bool UpdateMax(ref int v, int x)
	    {
		    if (x > v)
		    {
			    v = x;
			    return true;
		    }

		    return false;
	    }

        public static int Clamp(int v, int min, int max)
        {
            // Bounds may come in either order: min 5, max 1 clamps v 9 to 5 and v -3 to 1.
            return min >= max ? (v >= max ? (v <= min ? v : min) : max)
                : (v >= min ? (v <= max ? v : max) : min);
        }

        public static float Clamp(float v, float min, float max)
        {
            return min >= max ? (v >= max ? (v <= min ? v : min) : max)
                : (v >= min ? (v <= max ? v : max) : min);
        }

        /// <summary>
        /// Maps v linearly from x1..x2 onto y1..y2 without clamping: v 5 in 0..10 onto 100..200
        /// gives 150. x1 equal to x2 divides by zero.
        /// </summary>
        public static float Rerange(this float v, float x1, float x2, float y1, float y2)
        {
            return (y2 - y1) * (v - x1) / (x2 - x1) + y1;
        }

        /// <summary>
        /// The fraction is clamped to 0..1 first, so the result stays between y1 and y2; v 15 in
        /// 0..10 onto 100..200 gives 200.
        /// </summary>
        public static float RerangeClamp(float v, float x1, float x2, float y1, float y2)
        {
            var res = (v - x1) / (x2 - x1);
            if (res < 0f) res = 0f;
            else if (res > 1f) res = 1f;
            return (y2 - y1) * res + y1;
        }

        [Obsolete]
        public static float LinearClamp(float v, float x1, float x2, float y1, float y2)
        {
            var res = (v - x1) / (x2 - x1);
            if (res < 0f) res = 0f;
            else if (res > 1f) res = 1f;
            return (y2 - y1) * res + y1;
        }

	    public static float Fpart(float v)
	    {
		    // The int cast truncates toward zero, so -1.25 gives -0.25.
		    return v - (int)v;
	    }

	    /// <summary>
	    /// Brings an angle into -PI..PI by whole turns; the loops run once per turn, so huge angles
	    /// take long.
	    /// </summary>
	    public static float AngleNormalize(float a)
	    {
		    while (a < -Math.PI) a += 6.2831855f;
		    while (a > Math.PI) a -= 6.2831855f;
		    return a;
	    }

        public static float AngleNormalize2PI(float a)
        {
            while (a < 0f) a += 6.2831855f;
            while (a > 2 * Math.PI) a -= 6.2831855f;
            return a;
        }

	    /// <summary>
	    /// Signed shortest turn from a to b: a 350 degrees, b 10 degrees in radians gives +20
	    /// degrees.
	    /// </summary>
	    public static float AngleDiff(float a, float b)
	    {
		    return AngleNormalize(b - a);
	    }

        /// <summary>Determines whether the specified value is within range.</summary>
        /// <remarks>This method is useful when wanting to determine whether a value is within a range, and where it does
        /// not matter what order the values are specified in. This method works like a mathematical expression
        /// written as value E [first, limit) or value E [first, limit], where [first, limit) implies all values greater
        /// than or equal to first and less than limit (where greater than is greater than and less than is less than),
        /// and [first, limit] implies all values greater than or equal to first and less than or equal to limit (where
        /// greater than is greater than and less than is less than).</remarks>
        /// <param name="value">The value.</param>
        /// <param name="first">The first boundary.</param>
        /// <param name="second">The second boundary.</param>
        /// <param name="include">The include flags, to determine whether the boundaries are inclusive or
        /// exclusive.</param>
        /// <returns><c>true</c> if the value is determined to be within range using the given criteria, otherwise 
        /// <c>false</c>.</returns>
        public static bool IsWithinRange(this int value, int first, int second, IncludeBoundaries include)
        {
            // Boundaries are sorted first so the caller may pass them in either order.
            int bottom, top;
            if (first > second)
            {
                top = first;
                bottom = second;
            }
            else
            {
                top = second;
                bottom = first;
            }

            bool result = true;

            // Check bottom inclusivity
            result &= (include & IncludeBoundaries.Lower) != IncludeBoundaries.Lower ? value > bottom : value >= bottom;

            // Check top inclusivity
            result &= (include & IncludeBoundaries.Upper) != IncludeBoundaries.Upper ? value < top : value <= top;

            return result;
        }
    }
}
