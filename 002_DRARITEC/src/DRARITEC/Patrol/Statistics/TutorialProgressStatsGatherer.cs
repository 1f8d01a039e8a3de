/*
 * Sends each tutorial milestone to analytics once, with the current stage time counter. Init must
 * run first; it stores the statistics context and takes the saved game state's SentEvents list
 * itself, not a copy.
 */
using System.Collections.Generic;

using DRARITEC.Patrol.Data.State;

using UnityDI;

using UnityEngine;

// ReSharper disable once CheckNamespace
namespace DRARITEC.Patrol.Statistics
{
	public sealed class TutorialProgressStatsGatherer : IStatisticsGatherer
	{
		private const string ActionTutorial = "tutorial";

		private StatisticsService _context;
		private List<string> _sentEvents;

		#region Dependencies

		[Dependency]

		public ISaveController SaveController { private get; set; }

		#endregion

		#region IStatisticGatherer realisation

		public void Init(StatisticsService context)
		{
			_context = context;
			// Same list instance as in the save, so names added below become part of the saved
			// state.
			_sentEvents = SaveController.GameState.SentEvents;
		}

		public void Dispose()
		{
		}

		#endregion

		public void SendTutorialMilestoneEvent(string eventName)
		{
			if (!_sentEvents.Contains(eventName))
			{
				_sentEvents.Add(eventName);

				// The counter is cast to int, which truncates: 12.9 is sent as "12".
				_context.LogEvent(
					ActionTutorial,
					new Dictionary<string, string>
					{
						{eventName, ((int) SaveController.GameState.TutorialStageTimeCounter).ToString()}
					});

				// Reset so the next milestone is measured from this point.
				SaveController.GameState.TutorialStageTimeCounter = 0d;
			}
			else
			{
				Debug.LogWarning("Possible tutorial progress milestone duplicate: " + eventName);
			}
		}
	}
}
