/*
 * General helpers for swapping two variables and for running code with exceptions turned into a
 * result value.
 */
using System;
using DRARITEC.Generic.Extensions;

namespace DRARITEC.Generic
{
    public static class Utils
    {
        public static void Swap<T>(ref T a, ref T b)
        {
            var c = a;
            a = b;
            b = c;
        }

        /// <summary>
        /// Returns false instead of throwing and passes the caught exception to onFail through its
        /// Dispatch extension.
        /// </summary>
        public static bool Try(Action action, Action<Exception> onFail = null)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                onFail.Dispatch(e);
                return false;
            }
        }

        /// <summary>
        /// On failure the result is default(T), so a null or zero return alone does not show
        /// whether the call threw.
        /// </summary>
        public static T TryFunc<T>(Func<T> action, Action<Exception> onFail = null)
        {
            try
            {
                return action();
            }
            catch (Exception e)
            {
                onFail.Dispatch(e);
            }

            return default(T);
        }
    }
}
