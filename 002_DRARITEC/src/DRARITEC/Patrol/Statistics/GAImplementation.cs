/*
 * Adapts the Google Analytics plugin base class to IStatisticService and routes the session calls
 * to the base class.
 */
namespace DRARITEC.Patrol.Statistics
{
    using global::System.Collections.Generic;
    using global::System.Linq;
    using UnityEngine;

    public class GAImplementation : GoogleAnalyticsV3, IStatisticService {
        protected override void PerformCustomInitialization() {
        }

        /// <summary>
        /// Sends only the dictionary's first entry, in its enumeration order, as the event's second
        /// and third arguments with a value of 0. The other entries are dropped, and an empty
        /// dictionary logs an error instead of sending.
        /// </summary>
        public void LogEvent(string name, Dictionary<string, string> values) {
            if (values.Count > 0)
            {
                var first = values.Keys.First();
                LogEvent(name, first, values[first], 0);
            }
            else
            {
                Debug.LogError("Dictionary is empty");
            }
        }

        void IStatisticService.StartSession() {
           base.StartSession();
        }

        void IStatisticService.StopSession() {
            base.StopSession();
        }
    }
}
