/*
 * Drains an enumerator, passing each item to an optional action, or just advancing it to the end
 * when no action is given.
 */
namespace DRARITEC.Generic.Extensions
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	public static class EnumeratorExtensions
	{
		public static void Enumerate(this IEnumerator it, Action<Object> action = null)
		{
			if (action != null)
			while (it.MoveNext())
			{
				action(it.Current);
			}
			else
			do
			{

			} while(it.MoveNext());
		}

		public static void Enumerate<T>(this IEnumerator<T> it, Action<T> action = null)
		{
			if (action != null)
			while (it.MoveNext())
			{
				action(it.Current);
			}
			else
			do
			{
				
			}
			while(it.MoveNext());
		}
	}
}
