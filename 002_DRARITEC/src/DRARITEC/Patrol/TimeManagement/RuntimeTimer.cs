/*
 * Runs one-shot callbacks after a delay in seconds, measured on ICurrentTimeProvider's UTC clock;
 * each Update fires and drops every callback whose deadline has passed.
 */
using System;
using System.Collections.Generic;
using UnityDI;

namespace DRARITEC.Patrol.TimeManagement
{
    public class RuntimeTimer : IRuntimeTimer
    {
        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { get; set; }

        private readonly Dictionary<Action, DateTime> _runtimeTimersDic = new Dictionary<Action, DateTime>();

        public void Invoke(Action action, float delay)
        {
            // There is one deadline per delegate, so scheduling the same delegate again replaces
            // its earlier deadline.
            _runtimeTimersDic[action] = CurrentTimeProvider.CurrentTimeUtc.AddSeconds(delay);
        }

        public void Cancel(Action action)
        {
            if (_runtimeTimersDic.ContainsKey(action))
            {
                _runtimeTimersDic.Remove(action);
            }
        }

        public void Update()
        {
            ProcessRuntimeTimers();
        }

        private void ProcessRuntimeTimers()
        {
            var currentTime = CurrentTimeProvider.CurrentTimeUtc;

            // Expired keys are collected first because the dictionary cannot change while it is
            // being enumerated.
            var expiredTimers = new List<Action>();

            foreach (var t in _runtimeTimersDic)
            {
                // The comparison is strict, so a zero delay fires on a later Update, not the
                // current one.
                if (t.Value < currentTime)
                {
                    expiredTimers.Add(t.Key);
                }
            }

            foreach (var t in expiredTimers)
            {
                if (_runtimeTimersDic.ContainsKey(t))
                {
                    // The entry is removed before the call, so a callback that schedules itself
                    // again keeps its new deadline.
                    _runtimeTimersDic.Remove(t);
                }

                t?.Invoke();
            }
        }
    }
}
