/*
 * Base for quest reminders. Initialize schedules ShowReminder once the action's delay passes.
 * Subclasses raise ConditionFullfiled when their player action happens and then cancel that
 * scheduled call.
 */
using DRARITEC.Patrol.TimeManagement;
using System;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios
{
    public abstract class BaseReminder
    {
        /// <summary>
        /// Both events start with an empty handler, so raising them with no subscribers does not
        /// throw.
        /// </summary>
        public event Action ConditionFullfiled = () => { };
        public event Action ShowReminder = () => { };

        protected float ReminderTimer;

        [Dependency]
        public IRuntimeTimer RuntimeTimer { protected get; set; }

        public virtual void Initialize(Assets.Scripts.QuestScenarios.Actions.ActivateReminder action)
        {
            this.ReminderTimer = action.ReminderTimer;
            RuntimeTimer.Invoke(RaiseShowReminder, ReminderTimer);
        }

        protected void RaiseConditionFullfiled()
        {
            ConditionFullfiled();
        }

        protected void RaiseShowReminder()
        {
            ShowReminder();
        }
    }
}
