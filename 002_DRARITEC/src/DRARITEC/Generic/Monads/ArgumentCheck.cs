/*
 * Fluent guard extensions that return their receiver so checks can be chained. When a value is
 * null or fails a condition, they either throw an exception or log through Unity's Debug.LogError.
 */
using System;
using UnityEngine;

namespace DRARITEC.Generic.Monads
{
	public static class ArgumentCheck
	{
		public static TSource CheckNull<TSource>(this TSource source, Exception exceptionToThrow) where TSource : class
		{
			if (source == null) {
				throw exceptionToThrow;
			}
			return source;
		}

		public static TSource CheckNull<TSource>(this TSource source, string logString, UnityEngine.Object objectToHighlight = null) where TSource : class
		{
			// Logs but does not throw, so a null source is still returned; when given, the object
			// is passed as the log context.
			if (source == null) {
				if (objectToHighlight != null) {
					Debug.LogError (logString, objectToHighlight);
				} else {
					Debug.LogError (logString);
				}
					
			}
			return source;
		}

		public static TSource CheckNull<TSource>(this TSource source, Func<Exception> exceptionSource) where TSource : class
		{
			// The factory runs only when source is null, so no exception is built when the check
			// passes.
			if (source == null) {
				throw exceptionSource ();
			}
			return source;
		}

		public static TSource Check<TSource>(this TSource source, Func<TSource, bool> checkCondition, Func<TSource, Exception> exceptionSource) where TSource : class
		{
			if (!checkCondition (source)) {
				throw exceptionSource (source);
			} 

			return source;
		}

		/// <summary>
		/// Unlike the other overloads, this one has no class constraint; it logs the message and
		/// returns source even when the condition fails.
		/// </summary>
		public static TSource Check<TSource>(this TSource source, Func<TSource, bool> checkCondition, Func<TSource, string> messageFunc)
		{
			if (!checkCondition (source)) {
				Debug.LogError (messageFunc (source));
			} 

			return source;
		}

	}
}
