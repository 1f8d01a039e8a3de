/*
 * Forwards incoming events to Dispatched at most once per throttle delay, for zero, one or two
 * payloads. Events that arrive before the base class's elapsed time reaches the delay are dropped,
 * not queued.
 */
namespace DRARITEC.Generic.EventThrottling
{
	using System;
	using Generic.Extensions;

	public class EventThrottler : EventThrottlerBase
	{
		public event Action Dispatched;

		public EventThrottler(float throttleDelay) : base(throttleDelay)
		{
		}

		public void HandleEvent()
		{
			if (CanDispatch)
			{
				Dispatched.Dispatch();
				// The timer resets even when Dispatched has no subscribers, so the next event must
				// again wait a full delay.
				ElapsedTime = 0;
			}
		}
	}

	public class EventThrottler<T> : EventThrottlerBase
	{
		public event Action<T> Dispatched;

		public EventThrottler(float throttleDelay) : base(throttleDelay)
		{
		}

		public void HandleEvent(T payload)
		{
			if (CanDispatch)
			{
				Dispatched.Dispatch(payload);
				ElapsedTime = 0;
			}
		}
	}

	public class EventThrottler<T1, T2> : EventThrottlerBase
	{
		public event Action<T1, T2> Dispatched;

		public EventThrottler(float throttleDelay) : base(throttleDelay)
		{
		}

		public void HandleEvent(T1 payload1, T2 payload2)
		{
			if (CanDispatch)
			{
				Dispatched.Dispatch(payload1, payload2);
				ElapsedTime = 0;
			}
		}
	}
}
