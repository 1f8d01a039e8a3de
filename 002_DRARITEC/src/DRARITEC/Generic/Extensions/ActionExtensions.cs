/*
 * Combines actions and raises events through delegates that may be null.
 */
namespace DRARITEC.Generic.Extensions
{
	using System;

	public static class ActionExtensions
	{
		/// <summary>
		/// Composes an action with a second action.
		/// </summary>
		public static Action CombineWith(this Action action, Action actionToComposeWith)
		{
			// Runs action before actionToComposeWith; if the first throws, the second is skipped.
			return delegate
			{
				action();
				actionToComposeWith();
			};
		}

		public static void Dispatch(this Action evt)
		{
			// A null delegate means there are no subscribers, so nothing is called and no
			// exception is thrown.
			if (evt != null)
			{
				evt();
			}
		}

		public static void Dispatch<T>(this Action<T> evt, T arg0)
		{
			if (evt != null)
			{
				evt(arg0);
			}
		}

		public static void Dispatch<T, TA>(this Action<T, TA> evt, T arg0, TA arg1)
		{
			if (evt != null)
			{
				evt(arg0, arg1);
			}
		}

		public static void Dispatch<T, TA0, TA1>(this Action<T, TA0, TA1> evt, T arg0, TA0 arg1, TA1 arg2)
		{
			if (evt != null)
			{
				evt(arg0, arg1, arg2);
			}
		}
	}
}
