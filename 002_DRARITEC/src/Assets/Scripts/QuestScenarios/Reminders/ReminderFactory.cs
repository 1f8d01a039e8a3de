/*
 * Maps a ReminderType to a concrete BaseReminder subclass resolved from the injected UnityDI
 * container, so its [Dependency] properties are filled in. The reminder is returned uninitialized;
 * its Initialize must still be called with the ActivateReminder to read its settings and start the
 * show-reminder timer.
 */
using System;
using Assets.Scripts.QuestScenarios.Actions;
using DRARITEC.Patrol.QuestScenarios;
using UnityDI;

namespace Assets.Scripts.QuestScenarios.Reminders
{
    public class ReminderFactory
    {
        [Dependency]
        public Container Container { get; set; }

        public BaseReminder CreateReminder(ReminderType type, ActivateReminder action)
        {
            switch (type)
            {
                case ReminderType.Run:
                    return this.Container.Resolve<RunReminder>();
                case ReminderType.ClickNpc:
                    return this.Container.Resolve<ClickNpcReminder>();
                case ReminderType.Collect:
                    return this.Container.Resolve<CollectReminder>();
                case ReminderType.EnterLocation:
                    return this.Container.Resolve<EnterLocationReminder>();
                case ReminderType.BuyItem:
                    return this.Container.Resolve<BuyItemReminder>();
                case ReminderType.OpenInterfaceWindow:
                    return this.Container.Resolve<OpenGUIWindowReminder>();
                default:
                    // Any enum value without a case throws here, so a new ReminderType needs its
                    // own case.
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }
    }
}
