/*
 * Null-propagating extensions for reference types that run an action, project, filter, substitute
 * or cast a value, and fall back to a default when the receiver is null or does not qualify.
 */
using System;
using System.Runtime.InteropServices;

namespace DRARITEC.Generic.Monads
{
	public static class MaybeObjects
	{
		public static TSource Do<TSource>(this TSource source, Action<TSource> action) where TSource : class
		{
			if (source != null) {
				action (source);
			}
			return source;
		}

		/// <summary>
		/// [Optional] lets callers omit defaultValue, in which case it is default(TResult).
		/// </summary>
		public static TResult Return<TSource, TResult>(this TSource source, Func<TSource, TResult> func, [Optional] TResult defaultValue) where TSource : class
		{
			return source != null ? func (source) : defaultValue;
		}

		public static TSource If<TSource>(this TSource source, Func<TSource, bool> condition, TSource defaultValue = null) where TSource : class
		{
			return source != null && condition (source) ? source : defaultValue;
		}

		public static TInput Recover<TInput>(this TInput source, Func<TInput> action) where TInput : class
		{
			// The reverse of Return: the factory runs only when source is null.
			return source != null ? source : action ();
		}

		public static TResult ToType<TResult>(this object source, TResult defaultValue = null) where TResult : class 
		{
			// The is test fails for null, so a null source gives defaultValue.
			return source is TResult ? (TResult) source : defaultValue;
		}

	}
}
