/*
 * Extension methods for sequences: folding bools with AND, adding one element at either end,
 * picking random elements or indexes through RandomUtils.Random, formatting items as delimited
 * text, sorting into a new list, and building dictionaries. The methods share no state, and each
 * one works on the sequence it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Annotations;

namespace DRARITEC.Generic.Extensions
{
    /// <summary>
    /// http://stackoverflow.com/questions/4251324/compute-the-count-of-true-values-in-a-collection
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Folds with non-short-circuit &amp;, so the result is true only when every element is
        /// true; for example {true, false, true} gives false. An empty sequence makes Aggregate
        /// throw InvalidOperationException, because there is no seed.
        /// </summary>
        public static bool AggregateBools(this IEnumerable<bool> source)
        {
            return source.Aggregate((b1, b2) => b1 & b2);
        }

        /// <summary>
        /// https://blogs.msdn.microsoft.com/mazhou/2017/09/19/10-linq-extension-methods-which-will-save-your-day/
        /// </summary>
        public static IEnumerable<T> Append<T>(this IEnumerable<T> source, T element)
        {
            // This is an iterator, so nothing runs at the call; a null source only fails once the
            // result is enumerated.
            foreach (var item in source)
                yield return item;

            yield return element;
        }

        /// <summary>
        /// https://blogs.msdn.microsoft.com/mazhou/2017/09/19/10-linq-extension-methods-which-will-save-your-day/
        /// </summary>
        public static IEnumerable<T> Prepend<T>(this IEnumerable<T> source, T element)
        {
            // The element comes out before the source is touched, so a null source fails on the
            // second MoveNext.
            yield return element;

            foreach (var item in source)
                yield return item;
        }

        public static T RandomElement<T>(this IEnumerable<T> elements)
        {
            return RandomUtils.Random.Element(elements);
        }

        public static T RandomElement<T>(this IEnumerable<T> elements, Func<T, int> prob)
        {
            return RandomUtils.Random.Element(elements, prob);
        }

        public static int RandomIndex<T>(this IEnumerable<T> elements, Func<T, int> prob)
        {
            return RandomUtils.Random.ElementIndex(elements, prob);
        }

        /// <summary>
        /// The default form wraps items in brackets, so {1, 2, 3} gives "[1,2,3]" and an empty
        /// sequence gives "[]".
        /// </summary>
        public static string ShowAsString<T>(this IEnumerable<T> source)
        {
            return source.ShowAsString(",", "[", "]");
        }

        public static string ShowAsString<T>(this IEnumerable<T> source, string sep, string bgn = null, string end = null)
        {
            if (source == null)
                return null;

            var sb = new StringBuilder();

            if (bgn != null)
                sb.Append(bgn);

            using (var e = source.GetEnumerator())
            {
                // Writing the first item before the loop puts the separator only between items,
                // never before the first or after the last.
                if (e.MoveNext())
                {
                    sb.Append(e.Current);
                    while (e.MoveNext())
                        sb.Append(sep).Append(e.Current);
                }
            }

            if (end != null)
                sb.Append(end);

            return sb.ToString();
        }

        public static IEnumerable<T> Sort<T>(this IEnumerable<T> source)
            where T : class, IComparable
        {
            if (source == null)
                return null;

            // Copies into a new list, so the source stays in its order; List.Sort is not stable,
            // so equal items may change places.
            var list = source.ToList();
            list.Sort((s1, s2) => s1.CompareTo(s2));
            return list;
        }

        public static IEnumerable<T> Sort<T, T1>(this IEnumerable<T> source, [NotNull] Func<T, T1> selector)
            where T : class
            where T1 : class, IComparable
        {
            if (source == null)
                return null;

            var list = source.ToList();
            // Calls selector twice per comparison; a null key makes CompareTo throw.
            list.Sort((s1, s2) =>
                selector(s1).CompareTo(selector(s2))
            );

            return list;
        }

        public static IEnumerable<T> Sort<T>(this IEnumerable<T> source, [NotNull] Comparison<T> comparison)
            where T : class
        {
            if (source == null)
                return null;

            var list = source.ToList();
            list.Sort(comparison);
            return list;
        }

        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IEnumerable<DraritecTuple<TKey, TValue>> kvpCollection)
        {
            // A null collection gives null, and a duplicate First key makes ToDictionary throw
            // ArgumentException.
            return kvpCollection?.ToDictionary(kvp => kvp.First, kvp => kvp.Second);
        }

        public static ImmutableDictionary<TKey, TValue> ToImmutableDictionary<TSource, TKey, TValue>(
            this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, Func<TSource, TValue> valueSelector)
        {
            // Duplicate keys throw ArgumentException here, before the wrapper is built.
            return new ImmutableDictionary<TKey, TValue>(source.ToDictionary(keySelector, valueSelector));
        }
    }
}
