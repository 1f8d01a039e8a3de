/*
 * Runs one quest scenario as a PlayMaker FSM that is built from a template on a host GameObject,
 * and moves its progress to and from a ScenarioSave. The constructor adds the FSM disabled and
 * copies the saved time pointer, saved state name and executed state names into FSM variables. It
 * then replays the load-time actions of those states and only after that enables the FSM.
 * SaveRunnerState copies the same variables back into that save object. After Dispose, Finished,
 * ScenarioName and SaveRunnerState throw ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityDI;
using UnityDI.SceneObjectBinding;
using DRARITEC.Patrol.QuestScenarios.Actions;

namespace DRARITEC.Patrol.QuestScenarios
{
    public sealed class QuestRunnerInstance : IDisposable
    {
        private readonly PlayMakerFSM _fsmRunner;

        private bool isDisposed;

        private ScenarioSave _save;

        public QuestRunnerInstance(GameObject componentHost, FsmTemplate template, ScenarioSave save)
        {
            _fsmRunner = componentHost.AddComponent<PlayMakerFSM>();
            // Kept disabled until the variables are restored and the load actions replayed, so the
            // FSM does not start from its template defaults.
            _fsmRunner.enabled = false;
            _fsmRunner.SetFsmTemplate(template);

            _save = save;

            _fsmRunner.Fsm.Variables.GetFsmString("TimePointer").Value = _save.TimePointer;
            _fsmRunner.Fsm.Variables.GetFsmString("SavedStateName").Value = _save.SavedStateName;
            _fsmRunner.Fsm.GetFsmArray("ExecutedStates").stringValues = _save.ExecutedActions;
            ExecuteLoadComands(_save.ExecutedActions, template.fsm.States.ToList());

            _fsmRunner.enabled = true;
        }

        public bool Finished
        {
            get
            {
                ThrowIfDisposed();
                return _fsmRunner.Fsm.Finished;
            }
        }

        public string ScenarioName
        {
            get
            {
                ThrowIfDisposed();
                return _fsmRunner.Fsm.GetFsmString("ScenarioName").Value;
            }
        }

        public void SaveRunnerState()
        {
            ThrowIfDisposed();
            FillSaveData();
        }

        private void FillSaveData()
        {
            // Writes into the save object passed to the constructor, so the caller's ScenarioSave
            // reflects the current state after each call.
            _save.ScenarioName = ScenarioName;
            _save.SavedStateName = _fsmRunner.Fsm.Variables.GetFsmString("SavedStateName").Value;
            _save.TimePointer = _fsmRunner.Fsm.Variables.GetFsmString("TimePointer").Value;
            _save.ExecutedActions = _fsmRunner.Fsm.Variables.GetFsmArray("ExecutedStates").stringValues;
        }

        private void ThrowIfDisposed()
        {
            if (isDisposed)
            {
                throw new ObjectDisposedException("QuestRunnerInstance already disposed");
            }
        }

        /// <summary>
        /// Example: saved names A, an empty string and C replay the ExecuteAtLoad actions of states
        /// A and C in that order and skip the empty entry; a name with no matching state does
        /// nothing.
        /// </summary>
        private void ExecuteLoadComands(string[] execState, List<HutongGames.PlayMaker.FsmState> states)
        {
            if(execState == null || states.Count == 0)
            {
                return;
            }

            foreach(var executedState in execState)
            {
                if (string.IsNullOrEmpty(executedState))
                {
                    continue;
                }

                foreach (var state in states)
                {
                    if (state.Name != executedState)
                    {
                        continue;
                    }

                    var actions = state.Actions;
                    // Only ScenarioBaseAction instances flagged ExecuteAtLoad run. Each gets its
                    // dependencies injected when a builder exists, and then OnDerivedEnter is
                    // called directly, outside normal FSM state entry.
                    foreach(var action in actions.OfType<ScenarioBaseAction>().Where(action => action.ExecuteAtLoad))
                    {
						if (SceneObject.Builder != null)
                        {
                            SceneObject.Builder.BuildUp(action);
                        }
                        
                        action.OnDerivedEnter();
                    }
                    // Stops at the first state with that name, so duplicate state names are
                    // replayed only once per saved entry.
                    break;
                }
            }
        }

        public void SkipWaitTimeCommand()
        {
            if(_fsmRunner.Fsm == null || _fsmRunner.Fsm.ActiveState == null)
            {
                return;
            }

            // Only the first WaitTime in the active state is skipped, and DebugExit does nothing
            // outside cheat mode.
            var waitTime = _fsmRunner.Fsm.ActiveState.Actions.OfType<WaitTime>();
            if(waitTime.Count() > 0)
            {
                waitTime.First().DebugExit();
            }
        }

        public void Dispose()
        {
            // Unity's Object.Destroy removes the FSM component at the end of the current frame
            // rather than at once.
            isDisposed = true;
            UnityEngine.Object.Destroy(_fsmRunner);
        }
    }

}
