namespace DRARITEC.Generic.Extensions
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Generic;
	using UnityEngine;
	using Any = System.Object;

	/// <summary>
	/// A class with extensions for .NET dictionaries.
	/// </summary>
	public static class DictionaryExtensions
	{
		/// <summary>
		/// Retrieves and removes a value from the map by key.
		/// </summary>
		public static T2 Fetch<T1, T2>(this Dictionary<T1, T2> dict, T1 key)
		{
			// The indexer throws KeyNotFoundException for a missing key, before anything is
			// removed.
			var value = dict[key];
			dict.Remove(key);
			return value;
		}

		/// <summary>
		/// Returns the key that corresponds to the specified value in the dictionary.
		/// </summary>
		/// <exception cref="KeyNotFoundException">Thrown when a key corresponding to the provided value isn't found.</exception>
		public static TKey GetKeyByValue<TKey, TValue>(this Dictionary<TKey, TValue> dict, TValue value)
		{
			if (!dict.ContainsValue(value))
			{
				throw new KeyNotFoundException("Just kidding, value is not found: " + value);
			}

			// The value is known to be present, so FirstOrDefault always finds a match here.
			return dict.ToList().FirstOrDefault(kvp => EqualityComparer<TValue>.Default.Equals(kvp.Value, value)).Key;
		}

		/// <summary>
		/// Tries to add a value specified by the provided key to a dictionary and in case the key is already associated with one, it will be overwritten.
		/// </summary>
		public static void ModifyOrAdd<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey newKey, TValue newValue)
		{
			if (dict.ContainsKey(newKey))
			{
				dict[newKey] = newValue;
			}
			else
			{
				dict.Add(newKey, newValue);
			}
		}

		/// <summary>
		/// Tries to add a value specified by the provided key to a collection of values. In case the dictionary already contains a value for a specified key, the new item gets added to that collection.
		/// </summary>
		public static void ModifyOrAdd<TKey, TValue>(this Dictionary<TKey, List<TValue>> dict, TKey newKey, TValue newValue)
		{
			if (dict.ContainsKey(newKey))
			{
				if (dict[newKey] != null)
				{
					dict[newKey].Add(newValue);
				}
				else
				{
					dict[newKey] = new List<TValue> { newValue };
				}
			}
			else
			{
				dict.Add(newKey, new List<TValue> { newValue });
			}
		}

		/// <summary>
		/// Converts the dictionary to readable string format. Useful for debugging. Probably not efficient for performance.
		/// </summary>
		public static string ShowAsString<TKey, TValue>(this Dictionary<TKey, TValue> source)
		{
			var result = "[";
			foreach (var kvp in source)
			{
				// String concatenation in a loop reallocates on each entry; meant for debug output
				// only.
				result += string.Format("('{0}', '{1}'), ", kvp.Key, kvp.Value);
			}

			result += "]";
			return result.Replace(", ]", "]");
		}

		/// <summary>
		/// Converts the dictionary with collection of values to readable string format. Useful for debugging. Probably not efficient for performance.
		/// </summary>
		public static string ShowAsString<TKey, TValue>(this Dictionary<TKey, List<TValue>> source)
		{
			var result = "[";
			foreach (var kvp in source)
			{
				result += string.Format("('{0}', '{1}'), ", kvp.Key, kvp.Value.ShowAsString());
			}

			result += "]";
			return result.Replace(", ]", "]");
		}
	}
}
