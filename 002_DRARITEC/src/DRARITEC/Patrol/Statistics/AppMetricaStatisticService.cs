/*
 * Forwards events to AppMetrica by copying each pair of the values dictionary into a Hashtable for
 * ReportEvent; starting and stopping a session do nothing.
 */
using System.Collections;
namespace DRARITEC.Patrol.Statistics
{
    using global::System.Collections.Generic;

    public class AppMetricaStatisticService : IStatisticService {
        public void StartSession() {
        }

        public void LogEvent(string name, Dictionary<string, string> values) {
            Hashtable properties = new Hashtable();

            foreach (var pair in values) {
                properties.Add(pair.Key, pair.Value);
            }

            AppMetrica.Instance.ReportEvent(name, properties);
        }

        public void StopSession() {
        }
    }
}
