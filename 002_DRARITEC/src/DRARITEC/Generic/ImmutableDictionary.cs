/*
 * A read-only view over a Dictionary that offers lookup, keys, values, count and enumeration, with
 * no member that adds or removes entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Generic
{
	public class ImmutableDictionary<TKey, TValue> : IEnumerable // Not-Serializable!
	{
		readonly Dictionary<TKey, TValue> _innerDicionary;

		public ImmutableDictionary(Dictionary<TKey, TValue> innerDicionary)
		{
			// The reference is stored without copying, so changes made through the original
			// dictionary show up in this view.
			_innerDicionary = innerDicionary;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// A missing key throws KeyNotFoundException; TryGetValue is the lookup that does not
		/// throw.
		/// </summary>
		public TValue this[TKey key] { get { return _innerDicionary [key]; } }

		public ICollection<TKey> Keys{ get { return _innerDicionary.Keys; } }

		public ICollection<TValue> Values { get { return _innerDicionary.Values; } }

		public int Count { get { return _innerDicionary.Count; } }

		public bool ContainsKey(TKey key)
		{
			return _innerDicionary.ContainsKey(key);
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			return _innerDicionary.GetEnumerator();
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			return _innerDicionary.TryGetValue(key, out value);
		}
	}
}
