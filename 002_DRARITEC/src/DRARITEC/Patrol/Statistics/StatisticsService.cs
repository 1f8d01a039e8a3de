/*
 * Owns the analytics backends and the gatherers that feed them. OnInjected registers three
 * gatherers and one AppMetrica backend, starts every backend session and only then initializes the
 * gatherers. LogEvent sends each event to every registered backend. OnDispose reverses the setup:
 * the gatherers unsubscribe first, then the sessions stop.
 */
namespace DRARITEC.Patrol.Statistics
{
    using global::System.Collections.Generic;
    using DRARITEC.Patrol.System;
    using UnityDI;

    public class StatisticsService : IDependent {
        /// <summary>
        /// Only AppMetricaStatisticService is added to this list, in OnInjected.
        /// </summary>
        private List<IStatisticService> _statisticServices= new List<IStatisticService>();
        private List<IStatisticsGatherer> _gatherers = new List<IStatisticsGatherer>();

        [Dependency]
        public PrefabsProvider PrefabsProvider { get; set; }

        [Dependency]
        public CurrencySoftStatsGatherer CurrencySoftStatsGatherer { get; set; }

        [Dependency]
        public TimeCheatGatherer TimeCheatGatherer { get; set; }

        [Dependency]
        public TutorialProgressStatsGatherer TutorialProgressStatsGatherer { get; set; }

        public void OnInjected()
        {
            _gatherers.Add(CurrencySoftStatsGatherer);
            _gatherers.Add(TutorialProgressStatsGatherer);
            _gatherers.Add(TimeCheatGatherer);

            _statisticServices.Add(new AppMetricaStatisticService());

            foreach (var _statisticService in _statisticServices)
            {
                _statisticService.StartSession();
            }

            // Runs after the sessions start, because CurrencySoftStatsGatherer.Init logs an event
            // immediately.
            foreach (var statisticsGatherer in _gatherers)
            {
                statisticsGatherer.Init(this);
            }
        }

        public void LogEvent(string name, Dictionary<string, string> values)
        {
            foreach (var _statisticService in _statisticServices)
            {
                _statisticService.LogEvent(name, values);
            }
        }

        public void OnDispose()
        {
            foreach (var statisticsGatherer in _gatherers)
            {
                statisticsGatherer.Dispose();
            }

            foreach (var _statisticService in _statisticServices)
            {
                _statisticService.StopSession();
            }
        }
    }
}
