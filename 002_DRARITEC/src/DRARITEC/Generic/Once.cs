/*
 * Wraps a handler so that it runs once. On its first call, the wrapper passes itself to evtRemove,
 * for example x => evt -= x, and then invokes the real action. The caller subscribes the returned
 * wrapper, and the same pattern repeats for zero to three arguments.
 */
using System;

namespace DRARITEC.Generic
{
    public static class Once
    {
        public static Action Action(Action<Action> evtRemove, Action action)
        {
            Action wrapper = null;

            wrapper = () =>
            {
                // The captured variable still refers to the returned delegate, so removal by
                // delegate equality matches the handler that was subscribed.
                evtRemove(wrapper);

                // The variable is cleared after removal, so calling the same delegate again would
                // hand null to evtRemove.
                wrapper = null;

                action();
            };

            return wrapper;
        }

        public static Action<T> Action<T>(Action<Action<T>> evtRemove, Action<T> action)
        {
            Action<T> wrapper = null;

            wrapper = (x) =>
            {
                evtRemove(wrapper);

                wrapper = null;

                action(x);
            };

            return wrapper;
        }

        public static Action<T1, T2> Action<T1, T2>(Action<Action<T1, T2>> evtRemove, Action<T1, T2> action)
        {
            Action<T1, T2> wrapper = null;

            wrapper = (x1, x2) =>
            {
                evtRemove(wrapper);

                wrapper = null;

                action(x1, x2);
            };

            return wrapper;
        }

        public static Action<T1, T2, T3> Action<T1, T2, T3>(Action<Action<T1, T2, T3>> evtRemove, Action<T1, T2, T3> action)
        {
            Action<T1, T2, T3> wrapper = null;

            wrapper = (x1, x2, x3) =>
            {
                evtRemove(wrapper);

                wrapper = null;

                action(x1, x2, x3);
            };

            return wrapper;
        }
    }
}
