/*
 * Adds sampling helpers to System.Random: bounded integers, floats, booleans, ranges, uniform
 * picks and weighted picks. The weighted methods share one scheme. A first pass sums the integer
 * weights, a target is drawn below that sum, and a second pass adds the weights up again until the
 * running total passes the target. A total that is zero or below returns -1 or default(T) without
 * drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRARITEC.Generic.Extensions
{
    public static class RandomExtensions
    {
        public static int Next(this Random r, int max)
        {
            // Next() is never negative, so for a positive max the remainder falls in 0 to max-1.
            return r.Next() % max;
        }

        public static float NextFloat(this Random r)
        {
            return (float)r.NextDouble();
        }

        public static bool NextBool(this Random r)
        {
            // NextDouble is in [0,1), so draws in [0,0.5) give false and draws in [0.5,1) give
            // true.
            return r.NextDouble() >= 0.5;
        }

        public static float Range(this Random r, float min, float max)
        {
            // Scales a draw in [0,1) onto the span starting at min and heading toward max.
            return min + (float)r.NextDouble() * (max - min);
        }

        public static int Range(this Random r, int min, int max)
        {
            // Delegates to Random.Next(min, max), so min is inclusive and max exclusive.
            return r.Next(min, max);
        }

        /// <summary>
        /// prob(i) is called twice for each i from min to max-1, once per pass, so it must return
        /// the same weight both times.
        /// </summary>
        public static int Range(this Random r, int min, int max, Func<int, int> prob)
        {
            int totalValue = 0;

            for (int i = min; i < max; i++)
            {
                totalValue += prob(i);
            }

            if (totalValue <= 0)
            {
                return -1;
            }

            var target = r.Next(totalValue);

            totalValue = 0;
            for (int i = min; i < max; i++)
            {
                totalValue += prob(i);

                // Example: weights 1, 0, 3 for i = 0, 1, 2 give a total of 4 and running totals 1,
                // 1, 4; target 0 returns 0, and targets 1 to 3 return 2.
                if (target < totalValue)
                {
                    return i;
                }
            }

            return -1;
        }

        public static T Element<T>(this Random r, IEnumerable<T> elements)
        {
            // The sequence is enumerated once to count it and again by ElementAt, so it must yield
            // the same items both times.
            var totalValue = elements.Count();
            if (totalValue <= 0)
            {
                return default(T);
            }

            var target = r.Next(totalValue);

            return elements.ElementAt(target);
        }

        public static T Element<T>(this Random r, IEnumerable<T> elements, Func<T, int> prob)
        {
            var totalValue = 0;
            foreach (var e in elements)
            {
                totalValue += prob(e);
            }

            if (totalValue <= 0)
            {
                return default(T);
            }

            var target = r.Next(totalValue);

            totalValue = 0;
            foreach (var e in elements)
            {
                totalValue += prob(e);

                if (target < totalValue)
                {
                    return e;
                }
            }

            // Reached only when the second pass sums lower than the first, as when prob or the
            // sequence changes between passes.
            return default(T);
        }

        public static int ElementIndex<T>(this Random r, IEnumerable<T> elements, Func<T, int> prob)
        {
            var totalValue = 0;
            foreach (var e in elements)
            {
                totalValue += prob(e);
            }

            if (totalValue <= 0)
            {
                return -1;
            }

            var target = r.Next(totalValue);

            totalValue = 0;
            // index counts positions during the second pass, so the result is the zero-based
            // position of the chosen element.
            var index = 0;
            foreach (var e in elements)
            {
                totalValue += prob(e);

                if (target < totalValue)
                {
                    return index;
                }

                index++;
            }

            return -1;
        }

        public static T Enum<T>(this Random r)
        {
            // GetValues throws if T is not an enum type.
            var argValues = System.Enum.GetValues(typeof(T));
            var index = r.Next(argValues.Length);

            return (T)argValues.GetValue(index);
        }

        public static T Enum<T>(this Random r, Func<T, int> prob)
        {
            var argValues = System.Enum.GetValues(typeof(T));

            var totalValue = 0;
            foreach (var e in argValues)
            {
                // Each value comes boxed from the Array and is cast back to T before prob sees it.
                totalValue += prob((T)e);
            }

            if (totalValue <= 0)
            {
                return default(T);
            }

            var target = r.Next(totalValue);

            totalValue = 0;
            foreach (var e in argValues)
            {
                totalValue += prob((T)e);

                if (target < totalValue)
                {
                    return (T)e;
                }
            }

            return default(T);
        }
    }
}
