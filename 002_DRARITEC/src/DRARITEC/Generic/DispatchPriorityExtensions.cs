/*
 * Runs every delegate in a multicast delegate's invocation list in an order set by
 * DispatchPriorityAttribute on the target methods. The public overloads pass their arguments to
 * two shared paths: one invokes all handlers, and the other stops at the first handler that
 * returns true. Both ask TrySortDelegates for an ordered list and fall back to the plain
 * invocation list when no handler carries the attribute.
 */
namespace DRARITEC.Generic
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Monads;

	/// <summary>
	/// Extension methods for dispatching methods annotated with the <see cref="DispatchPriorityAttribute"/>.
	/// </summary>
	public static class DispatchPriorityExtensions
	{
		#region Constants

		private const int DefaultPriority = 0;

		#endregion

		#region Extension methods

		public static void PriorityDispatch(this Action action)
		{
			PriorityDispatchImpl(action);
		}

		public static void PriorityDispatch<T>(this Action<T> action, T arg)
		{
			PriorityDispatchImpl(action, arg);
		}

		public static void PriorityDispatch<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2)
		{
			PriorityDispatchImpl(action, arg1, arg2);
		}

		public static bool PriorityDispatch(this Func<bool> func)
		{
			return PriorityChainedDispatchImpl(func);
		}

		public static bool PriorityDispatch<T>(this Func<T, bool> func, T arg)
		{
			return PriorityChainedDispatchImpl(func, arg);
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Calls go through DynamicInvoke, so an exception thrown by a handler arrives wrapped in a
		/// TargetInvocationException and the handlers after it do not run.
		/// </summary>
		private static void PriorityDispatchImpl(MulticastDelegate multicastDelegate, params object[] args)
		{
			if (multicastDelegate == null)
			{
				return;
			}

			var delegates = TrySortDelegates(multicastDelegate);
			if (delegates != null)
			{
				delegates.ForEach(x => x.DynamicInvoke(args));
			}
			else
			{
				multicastDelegate.DynamicInvoke(args);
			}
		}

		/// <summary>
		/// Returns true as soon as one handler returns true and skips the rest; returns false for a
		/// null delegate or when every handler returns false.
		/// </summary>
		private static bool PriorityChainedDispatchImpl(MulticastDelegate multicastDelegate, params object[] args)
		{
			if (multicastDelegate == null)
			{
				return false;
			}

			var delegates = TrySortDelegates(multicastDelegate) ??
				multicastDelegate.GetInvocationList();

			foreach (var t in delegates)
			{
				// Short-circuit the evaluation.
				if ((bool)t.DynamicInvoke(args))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns null when no method has the attribute. Otherwise it sorts by ascending priority,
		/// using 0 for unmarked methods and the original position to break ties: priorities 2,
		/// none, -1 run as third, second, first.
		/// </summary>
		private static IEnumerable<Delegate> TrySortDelegates(MulticastDelegate multicastDelegate)
		{
			var invocationList = multicastDelegate.GetInvocationList();

			var anyDelegateHasPriorityDispatchAttribute = invocationList
				.Any(x => x.Method.GetCustomAttributes(typeof(DispatchPriorityAttribute), false).Any());

			if (anyDelegateHasPriorityDispatchAttribute)
			{
				var index = 0;

				var trackableDelegates = invocationList.Select(x =>
				{
					var attribute =
						x.Method.GetCustomAttributes(typeof(DispatchPriorityAttribute), false).FirstOrDefault() as
							DispatchPriorityAttribute;

					var priority = attribute == null ? DefaultPriority : attribute.Priority;

					return new KeyValuePair<Delegate, KeyValuePair<int, int>>(x, new KeyValuePair<int, int>(priority, index++));
				}).ToList();

				trackableDelegates.Sort((a, b) =>
				{
					var priorityDelta = a.Value.Key.CompareTo(b.Value.Key);
					return priorityDelta != 0 ? priorityDelta : a.Value.Value.CompareTo(b.Value.Value);
				});

				return trackableDelegates.Select(x => x.Key);
			}

			return null;
		}
		#endregion
	}
}
