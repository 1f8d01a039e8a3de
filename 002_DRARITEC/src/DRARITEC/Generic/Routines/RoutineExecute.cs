/*
 * Extension helpers that advance routines while tolerating null references, and that read a
 * finished Routine's exit value.
 */
using System;

namespace DRARITEC.Generic.Routines
{
    static public class RoutineExecute
    {
        static public bool Execute( this IRoutine routine )
        {
            if (routine == null)
                return false;
            
            return routine.MoveNext();
        }

        /// <summary>
        /// Clears the caller's variable once the routine reports no further step, so later calls
        /// return false straight away.
        /// </summary>
        static public bool Execute(ref IRoutine routine)
        {
            if (routine == null)
                return false;

            if (routine == null || routine.MoveNext() == false)
            {
                routine = null;
                return false;
            }
            return true;
        }

        static public T GetExitValue<T>(this Routine routine)
        {
            if (routine.IsFinished == false)
                throw new Exception( "Routine is not finished" );

            // A null exit value gives default(T); otherwise a cast that does not match T throws
            // InvalidCastException.
            T value = ( routine.ExitValue != null ) ? (T)routine.ExitValue : default(T);
            return value;
        }

        static public bool IsNullOrFinished(this IRoutine routine)
        {
            return (routine == null || routine.IsFinished );
        }
    }
}
