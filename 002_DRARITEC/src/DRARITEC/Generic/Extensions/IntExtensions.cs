namespace DRARITEC.Generic.Extensions
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// A class containing extensions for integers.
	/// </summary>
	public static class IntExtensions
	{
		/// <summary>
		/// Executes a method a specified number of times.
		/// </summary>
		public static void Times(this int value, Action action)
		{
			// Zero or negative counts run nothing.
			if (action == null) throw new ArgumentNullException();

			for (var i = 0; i < value; i++)
				action();
		}

		/// <summary>
		/// Executes a method a specified number of times providing an 0-based index.
		/// </summary>
		public static void Times(this int value, Action<int> action)
		{
			if (action == null) throw new ArgumentNullException();

			for (var i = 0; i < value; i++)
				action(i);
		}

		/// <summary>
		/// Executes a method from the first index to the second one providing the index.
		/// </summary>
		public static void To(this int from, int to, Action<int> action)
		{
			if (action == null) throw new ArgumentNullException();

			if (from <= to)
			{
				for (var i = from; i <= to; i++)
					action(i);
			}
			else
			{
				for (var i = from; i >= to; i--)
					action(i);
			}
		}

		/// <summary>
		/// Lazy version of To: nothing runs until the result is enumerated, and each enumeration
		/// starts over.
		/// </summary>
		public static IEnumerable<int> EnumerateTo(this int from, int to)
		{
			if (from <= to)
			{
				for (var i = from; i <= to; i++)
					yield return i;
			}
			else
			{
				for (var i = from; i >= to; i--)
					yield return i;
			}
		}
		
		public static int PositiveOrZero(this int value) {
			if (value < 0)
				return 0;
			else
				return value;
		}

	}
}
