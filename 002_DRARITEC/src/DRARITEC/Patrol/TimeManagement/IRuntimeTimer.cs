/*
 * Timer contract: Invoke takes an Action and a float delay, Cancel takes an Action, and Update
 * takes no arguments.
 */
using System;

namespace DRARITEC.Patrol.TimeManagement
{
    public interface IRuntimeTimer
    {
        void Cancel(Action action);
        void Invoke(Action action, float delay);
        void Update();
    }
}
