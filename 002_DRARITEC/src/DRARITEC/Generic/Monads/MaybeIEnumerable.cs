/*
 * Sequence helpers that tolerate null. ForEach runs an action per item and returns the source, Map
 * projects lazily, and ByIndex returns null instead of throwing when the index is past the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRARITEC.Generic.Monads
{
	public static class MaybeIEnumerable
	{
		public static IEnumerable<TSource> ForEach<TSource>(this IEnumerable<TSource> source, Action<TSource> action)
		{
			if (source != null)
			{
				foreach (var item in source) {
					action (item);
				}
			}

			return source;
		}

		public static IEnumerable<TSource> ForEach<TSource>(this IEnumerable<TSource> source, Action<TSource, int> action)
		{
			if (source != null) {
				var index = 0;

				foreach (var item in source) {
					// index starts at 0 and rises by one per item, matching the item's position in
					// enumeration order.
					action (item, index++);
				}
			}

			return source;
		}

		public static IEnumerable<TResult> Map<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> action)
		{
			// Select is deferred, so action runs only when the result is enumerated.
			return source != null ? source.Select (action) : null;
		}

		public static T ByIndex<T>(this IEnumerable<T> source, int index) where T : class
		{
			// A sequence that is not an IList is copied into a list first. With 3 items, index 2
			// passes the Count >= index + 1 test and index 3 returns null.
			var sourceList = source as IList<T> ?? source.ToList();
			if (sourceList.Count >= index + 1) {
				return sourceList [index];
			}
			return null;
		}
	}
}
