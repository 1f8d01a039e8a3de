/*
 * Scenario action that waits SecondsToWait of wall-clock time and survives reloads by keeping the
 * finish time in the FSM string variable TimePointer. A fresh entry stores now plus the wait. Any
 * entry then parses that string and either finishes at once or arms RuntimeTimer for the time
 * left. Clearing TimePointer on finish and on exit lets the next entry start a new wait, and
 * DebugExit ends the wait early only in cheat mode.
 */
using System;
using DRARITEC.Patrol.Commands;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.QuestScenarios.Editor;
using DRARITEC.Patrol.TimeManagement;
using HutongGames.PlayMaker;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    public sealed class WaitTime : ScenarioBaseAction
    {
        [RequiredField]
        public float SecondsToWait;

        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { get; set; }

        [Dependency]
        public IRuntimeTimer RuntimeTimer { get; set; }

        /// <summary>
        /// Every write also forces the scenario save data to be written, so the stored finish time
        /// outlives a restart.
        /// </summary>
        private string TimePointer
        {
            get { return Fsm.Variables.GetFsmString("TimePointer").Value; }
            set
            {
                Fsm.Variables.GetFsmString("TimePointer").Value = value;
                ForceScenarioSaveDataWrite();
            }
        }

        public override void OnDerivedEnter()
        {
            // A value restored from a save skips this, so the wait continues from the saved finish
            // time instead of starting over.
            if (string.IsNullOrEmpty(TimePointer))
            {
                InitNewStart();
            }

            DateTime timePointer;
            if (DateTime.TryParse(TimePointer, out timePointer))
            {
                var currentTime = CurrentTimeProvider.CurrentTimeUtc;
                if (currentTime >= timePointer)
                {
                    TimePointer = null;
                    Finish();
                }
                else
                {
                    // Example: a finish time 20.5 s after now gives 20500 ms / 1000 = 20.5
                    // seconds.
                    var timeLeftInSecs = (float)((timePointer - currentTime).TotalMilliseconds / 1000.0f);
                    RuntimeTimer.Invoke(OnTimePassed, timeLeftInSecs);
                }
            }
            else
            {
                Debug.LogError("Cant parse time from scenario save = " + TimePointer);
                Finish();
            }
        }

        public void DebugExit()
        {
            if (BuildSettings.IsCheatMode)
            {
                OnTimePassed();
            }
        }

        private void OnTimePassed()
        {
            TimePointer = null;
            RuntimeTimer.Cancel(OnTimePassed);
            Finish();
        }


        private void InitNewStart()
        {
            var finishTime = CurrentTimeProvider.CurrentTimeUtc.AddSeconds(SecondsToWait);
            // Read back with DateTime.TryParse in OnDerivedEnter; a string it cannot parse makes
            // the action log an error and finish.
            TimePointer = finishTime.ToString();
        }

        public override void OnDerivedExit()
        {
            TimePointer = null;
            RuntimeTimer.Cancel(OnTimePassed);
        }
    }
}
