/*
 * Dictionary helpers that tolerate null: a null dictionary skips iteration, and lookups fall back
 * to a given default or to null.
 */
using System;
using System.Collections.Generic;

namespace DRARITEC.Generic.Monads
{
	public static class MaybeIDictionary
	{
		public static IDictionary<TKey, TValue> ForEach<TKey, TValue>(this IDictionary<TKey, TValue> source, Action<TKey, TValue> action)
            where TKey : class
            where TValue : class
		{
			// The dictionary itself, possibly null, is returned so calls can chain.
			if (source != null) {
				foreach (var pair in source) {
					action (pair.Key, pair.Value);
				}
			}

			return source;
		}

		public static TValue ByKey<TKey, TValue>(this IDictionary<TKey, TValue> source, TKey key, TValue defaultValue)
			where TValue : class

		{
			TValue value;
			// A null dictionary and a missing key both give defaultValue; for a Dictionary, a null
			// key makes TryGetValue throw.
			return source != null ? (source.TryGetValue (key, out value) ? value : defaultValue) : defaultValue;
		}

		public static TValue ByKeyOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> source, TKey key)
			where TValue : class

		{
			TValue value;
			return source != null ? (source.TryGetValue(key, out value) ? value : null) : null;
		}
	}
}
