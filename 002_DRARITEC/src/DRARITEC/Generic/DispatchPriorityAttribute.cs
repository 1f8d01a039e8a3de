/*
 * Attribute that gives a method or delegate one integer priority; at most one may be applied to
 * each target.
 */
using System;

namespace DRARITEC.Generic
{
    [AttributeUsage(AttributeTargets.Method
                    | AttributeTargets.Delegate, AllowMultiple = false)]
    public class DispatchPriorityAttribute : Attribute
    {
        public DispatchPriorityAttribute(int priority)
        {
            Priority = priority;
        }

        public int Priority { get; private set; }
    }
}
