/*
 * Runs the first action whose case matches the runtime type of a value, in the order the cases are
 * given.
 */
using System;

namespace DRARITEC.Generic
{
    internal static class TypeSwitch
    {
        /// <summary>
        /// Matching uses IsAssignableFrom, so a base-class or interface case also catches derived
        /// types. A Default case matches anything, so cases after it never run. Nothing runs when
        /// no case matches.
        /// </summary>
        public static void Do(object source, params CaseInfo[] cases)
        {
            foreach (var entry in cases)
            {
                if (entry.IsDefault || entry.Target.IsAssignableFrom(source.GetType()))
                {
                    entry.Action(source);
                    break;
                }
            }
        }
        public static CaseInfo Case<T>(Action action) { return new CaseInfo() { Target = typeof(T), Action = _ => action() }; }
        public static CaseInfo Case<T>(Action<T> action) { return new CaseInfo() { Target = typeof(T), Action = (x) => action((T)x) }; }
        public static CaseInfo Default(Action action) { return new CaseInfo() { Action = _ => action(), IsDefault = true }; }

        public class CaseInfo
        {
            public bool IsDefault { get; set; }
            public Type Target { get; set; }
            public Action<object> Action { get; set; }
        }
    }
}
