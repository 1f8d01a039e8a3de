/*
 * Each frame, writes the time left until Time into the attached UILabel as hh:mm:ss, measured
 * against the injected provider's current UTC time, so Time should be in UTC.
 */
using DRARITEC.Patrol.TimeManagement;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    [RequireComponent(typeof(UILabel))]
    public class TimerOnLabel : SceneObject
    {
        public global::System.DateTime Time;

        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { private get; set; }

        private UILabel _label;

        public void Update()
        {
            // Only the Hours, Minutes and Seconds components are shown, so whole days are dropped:
            // 1 day 2 hours left shows as 02:00:00. After Time has passed, the components go
            // negative, e.g. −5 seconds prints "-05".
            global::System.TimeSpan differenceTime = Time - CurrentTimeProvider.CurrentTimeUtc;

            _label.text = string.Format(
                "{0:00}:{1:00}:{2:00}",
                differenceTime.Hours,
                differenceTime.Minutes,
                differenceTime.Seconds);
        }

        public override void Awake()
        {
            base.Awake();
            // Cached here because Update uses it every frame.
            _label = GetComponent<UILabel>();
        }
    }
}
