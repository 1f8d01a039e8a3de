using System;
using UnityDI;

namespace DRARITEC.Patrol.TimeManagement
{
    /// <summary>
    /// Raises OnUpdateQuests once a day at Hour:Minute UTC, once activated.
    /// </summary>
    public class QuestTimer
    {
        public event Action OnUpdateQuests = () => { };

        [Dependency]
        public IRuntimeTimer Timer { private get; set; }

        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { private get; set; }

        public int Hour { get; set; }
        public int Minute { get; set; }

        /// <summary>
        /// The next update: today at Hour:Minute UTC, or tomorrow if that time has passed or is now.
        /// </summary>
        public DateTime UpdateTime
        {
            get
            {
                var now = CurrentTimeProvider.CurrentTimeUtc;
                var updateTime = new DateTime(now.Year, now.Month, now.Day, Hour, Minute, 0);
                if (updateTime.CompareTo(now) <= 0)
                {
                    updateTime = updateTime.AddDays(1);
                }
                return updateTime;
            }
        }

        /// <summary>
        /// Updates at once when a whole day or more has passed since lastUpdate, otherwise at the
        /// next UpdateTime; from then on every day.
        /// </summary>
        public void ActivateGenerator(DateTime lastUpdate)
        {
            if (CurrentTimeProvider.CurrentTimeUtc.Subtract(lastUpdate).Days > 0)
            {
                UpdateQuests();
            }
            else
            {
                ScheduleNextUpdate();
            }
        }

        private void UpdateQuests()
        {
            OnUpdateQuests();
            ScheduleNextUpdate();
        }

        private void ScheduleNextUpdate()
        {
            var waitingTime = UpdateTime.Subtract(CurrentTimeProvider.CurrentTimeUtc);
            Timer.Invoke(UpdateQuests, (float)waitingTime.TotalSeconds);
        }
    }
}
