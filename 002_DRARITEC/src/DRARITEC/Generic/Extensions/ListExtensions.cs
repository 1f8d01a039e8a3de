using System;
using System.Collections.Generic;
using System.Linq;

namespace DRARITEC.Generic.Extensions
{
    public static class ListExtensions
    {
        public static void Fill<T>(this List<T> array, T value)
        {
            for (var i = 0; i < array.Count; i++)
            {
                array[i] = value;
            }
        }

        public static void Fill<T>(this List<T> array, Func<T> gen)
        {
            for (var i = 0; i < array.Count; i++)
            {
                array[i] = gen();
            }
        }

        public static void Fill<T>(this List<T> array, Func<int, T> gen)
        {
            for (var i = 0; i < array.Count; i++)
            {
                array[i] = gen(i);
            }
        }

        /// <summary>
        /// Swaps each slot with a slot drawn from itself to the end of the list, so orderings are equally likely;
        /// the list is changed in place.
        /// </summary>
        public static void Shuffle<T>(this List<T> arr)
        {
            for (int i = 0; i < arr.Count; i++)
            {
                T tmp = arr[i];
                // With RandomUtils.Next(n) taken as returning 0..n-1, any index from i to Count-1 can be drawn,
                // including i itself.
                int s = i + RandomUtils.Next(arr.Count - i);
                arr[i] = arr[s];
                arr[s] = tmp;
            }
        }

        public static void Shuffle<T>(this List<T> arr, int startIndex, int endIndex)
        {
            // Start is clamped into 0..Count-1 and end into start..Count, so out-of-range bounds
            // shrink the span instead of throwing.
            int start = startIndex <= 0 ? 0 : startIndex >= arr.Count ? arr.Count - 1 : startIndex;
            int end = endIndex > arr.Count ? arr.Count : endIndex <= start ? start : endIndex;
            T tmp;
            for (int i = start; i < end; i++)
            {
                tmp = arr[i];
                // The draw is taken within start..end, so elements outside that span never move.
                int s = RandomUtils.Range(start, end);
                arr[i] = arr[s];
                arr[s] = tmp;
            }
        }

        /// <summary>
        /// Eager removal happens lazily: only enumerated matches are taken out, and the index stays
        /// put after a removal because the next item slides into it.
        /// </summary>
        public static IEnumerable<T> Fetch<T>(this List<T> list, Predicate<T> pred)
        {
            int i = 0;
            while (i < list.Count)
            {
                var y = list[i];
                if (pred(y))
                {
                    list.RemoveAt(i);
                    yield return y;
                }
                else
                {
                    i++;
                }
            }
        }

        public static bool IsEmpty<T>(this IList<T> list)
        {
            return list.Count == 0;
        }
    }
}
