/*
 * Logs a "TimeCheat" analytics event carrying a time delta as a string. It keeps the
 * StatisticsService given to Init and drops it in Dispose.
 */
using System.Collections.Generic;

using DRARITEC.Patrol.TimeManagement;

using UnityDI;

// ReSharper disable once CheckNamespace
namespace DRARITEC.Patrol.Statistics
{
	public class TimeCheatGatherer : IStatisticsGatherer
	{
		private StatisticsService _context;

		public TimeCheatGatherer()
		{
		}

		#region Dependencies

		[Dependency]
		public ICurrentTimeProvider CurrentTimeProvider { get; set; }

		#endregion

		public void Init(StatisticsService context)
		{
			_context = context;
		}

		public void Dispose()
		{
			_context = null;
		}

		/// <summary>
		/// Usable only between Init and Dispose, because _context is null outside that span.
		/// </summary>
		private void OnTimeCheating(long delta)
		{
			_context.LogEvent(
				"TimeCheat",
				new Dictionary<string, string> {{"delta", delta.ToString()}});
		}
	}
}
