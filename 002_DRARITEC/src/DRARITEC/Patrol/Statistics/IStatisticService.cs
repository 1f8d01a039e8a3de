/*
 * Contract that each analytics backend implements: start a session, log a named event with string
 * values, and stop the session.
 */
namespace DRARITEC.Patrol.Statistics
{
    using global::System.Collections.Generic;

    public interface IStatisticService {
        void StartSession();

        void LogEvent(string name, Dictionary<string, string> values);

        void StopSession();
    }
}
