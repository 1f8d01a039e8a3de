using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Generic.Monads;

namespace DRARITEC.Generic.Routines
{
    /// <summary>
    /// Token used to start and stop a routine from inside another one
    /// </summary>
    public class Parallel
    {
        private IRoutine _routine;
        /// <summary>
        /// Defaults to false, so a token built with new Parallel() reads as a stop token with a
        /// null routine.
        /// </summary>
        private bool _start;

        public Parallel()
        {
        }

        /// <summary>
        /// Is this token a token used to start a routine?
        /// </summary>
        public bool IsStart
        {
            get { return _start; }
        }

        /// <summary>
        /// The routine on which this token is used
        /// </summary>
        public IRoutine Routine
        {
            get { return _routine; }
        }

        /// <summary>
        /// Creates a start token with the given Unity enumerator
        /// </summary>
        /// <param name="routine">Unity enumerator</param>
        /// <returns>Token used to start a routine</returns>
        static public Parallel Start(IEnumerator routine)
        {
            // Wrapped in Routine so Break tokens and exit values work inside the started
            // enumerator.
            return Start((IRoutine)new Routine(routine));
        }

        /// <summary>
        /// Creates a start token with the given routine
        /// </summary>
        /// <param name="routine">Routine</param>
        /// <returns>Token used to start a routine</returns>
        static public Parallel Start(IRoutine routine)
        {
            Parallel result = new Parallel();
            result._routine = routine;
            result._start = true;
            return result;
        }

        /// <summary>
        /// Creates a stop token for the given routine
        /// </summary>
        /// <param name="routine">Routine to stop</param>
        /// <returns>Token used to stop a routine</returns>
        static public Parallel Stop(IRoutine routine)
        {
            // Creating the token has no effect on the routine. It only records the instance and
            // marks the token as a stop.
            Parallel result = new Parallel();
            result._routine = routine;
            result._start = false;
            return result;
        }
    }
}
