using System.Collections;

namespace DRARITEC.Generic.Routines
{
	/// <summary>
	/// Basic interface for routines.
	/// </summary>
	public interface IRoutine : IEnumerator
	{
		/// <summary>
		/// Flag that determines if routine is started.
		/// </summary>
		bool IsStarted { get; }

		/// <summary>
		/// Flag that determines if routine is finished.
		/// </summary>
		bool IsFinished { get; }

		/// <summary>
		/// Break execution of the routine.
		/// </summary>
		void Break();

		/// <summary>
		/// Gets return value of a routine. Standard uses only for unmanaged routines IEnumerator. Not used for DRARITEC.
		/// </summary>
		/// <value>The value of the exit.</value>
		object ExitValue { get; }
	}

}
