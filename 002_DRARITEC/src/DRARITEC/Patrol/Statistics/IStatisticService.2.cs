using System.Collections.Generic;

namespace DRARITEC.Patrol.Statistics
{
	/// <summary>
	/// Analytics session. Event values are all strings, so numbers must be formatted before
	/// logging.
	/// </summary>
	public interface IStatisticService
	{
		void StartSession();

		void LogEvent(string name, Dictionary<string, string> values);

		void StopSession();
	}
}
