/*
 * Holds the timing shared by throttlers: Update adds elapsed time, and dispatch is allowed once
 * that time reaches ThrottleDelay.
 */
namespace DRARITEC.Generic.EventThrottling
{
	public abstract class EventThrottlerBase
	{
		protected float ElapsedTime;

		protected EventThrottlerBase(float throttleDelay)
		{
			ThrottleDelay = throttleDelay;
		}

		public float ThrottleDelay { get; private set; }

		protected bool CanDispatch
		{
			// A delay of zero or less lets every event through.
			get { return ElapsedTime >= ThrottleDelay; }
		}

		public void Update(float time)
		{
			ElapsedTime += time;
		}
	}
}
