/*
 * Completes once a target UTC time is reached. Execute compares the provider's current time with
 * the target and either fires Done at once or schedules it on the runtime timer for the remaining
 * seconds. Undo cancels that scheduled Done.
 */
using System;
using DRARITEC.Patrol.TimeManagement;
using UnityDI;

namespace DRARITEC.Patrol.Commands
{
    public class WaitForDateTimeCommand : ICommand
    {
        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { get; private set; }

        [Dependency]
        public IRuntimeTimer RuntimeTimer { get; private set; }

        private readonly DateTime _executeTime;

        public event Action Done = () => { };

        public WaitForDateTimeCommand(DateTime executeTime)
        {
            _executeTime = executeTime;
        }

        public void Execute()
        {
            var currentServerTime = CurrentTimeProvider.CurrentTimeUtc;

            if (currentServerTime.CompareTo(_executeTime) < 0)
            {
                // For example, a target of 12:00:30 with a current time of 12:00:00 gives a
                // 30-second delay, passed as a float.
                RuntimeTimer.Invoke(Done, (float)(_executeTime - currentServerTime).TotalSeconds);
            }
            else
            {
                Done();
            }
        }

        public void Undo()
        {
            RuntimeTimer.Cancel(Done);
        }
    }
}
