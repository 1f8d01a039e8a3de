using System.Collections;

namespace DRARITEC.Generic.Routines
{
	/// <summary>
	/// Basic interface for routine executors.
	/// </summary>
	public interface IRoutineExecutor
	{
		/// <summary>
		/// Starts routine as object with support of all IRoutine capabilities.
		/// </summary>
		/// <param name="routine">Common IEnumerator implementation routine.</param>
		/// <returns>Managed routine object.</returns>
		IRoutine StartRoutine(IEnumerator routine);

		/// <summary>
		/// Starts runtime IRoutine implementation.
		/// </summary>
		/// <param name="cr">RI routine.</param>
		/// <returns>Managed routine object.</returns>
		IRoutine StartRoutine(IRoutine cr);

		/// <summary>
		/// Breaks the routine execution.
		/// </summary>
		/// <param name="cr">IRoutine.</param>
		void StopRoutine(IRoutine cr);
	}
}
