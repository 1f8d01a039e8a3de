using System;
using System.Collections;

namespace DRARITEC.Generic.Routines
{
    /// <summary>
    /// Extension of IEnumerator that allows for multiple yield values, exit values etc.
    /// </summary>
    public class Routine : IEnumerator, IRoutine
    {
        IEnumerator _routine;

        public Routine(IEnumerator routine)
        {
            _routine = routine;
        }

        public bool IsStarted { get; private set; }
        public bool IsFinished { get; private set; }

        public object ExitValue { get; private set; }

        public object Current
        {
            get { return _routine.Current; }
        }

        /// <summary>
        /// IsStarted is set before stepping, even if the step throws. When a Break is yielded,
        /// false is returned on that same step, and Current still returns the Break.
        /// </summary>
        public bool MoveNext()
        {
            IsStarted = true;

            // Execute one iteration from the routine
            bool hasNext = _routine.MoveNext();
            if (hasNext == false)
            {
                IsFinished = true;
            }

            // Handle the Break token
            if (_routine.Current is Break)
            {
                var breakObj = _routine.Current as Break;
                ExitValue = breakObj.Value;
                IsFinished = true;

                return false;
            }

            // Check if we've reach the end of routine
            return hasNext;
        }

        public void Break()
        {
            IsFinished = true;
        }

        /// <summary>
        /// Routines run only once; they cannot be rewound.
        /// </summary>
        public void Reset()
        {
            throw new NotSupportedException();
        }

        public override string ToString()
        {
            if ( _routine == null )
                return "empty routine";
            return _routine.ToString();
        }
    }
}
