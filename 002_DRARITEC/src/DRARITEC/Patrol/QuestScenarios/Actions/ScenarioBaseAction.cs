/*
 * Shared base for quest scenario PlayMaker actions. Its sealed OnEnter does the common bookkeeping
 * and then calls OnDerivedEnter. Unless IgnoreSaving is true, it saves the current state name in
 * the FSM and tells QuestScenarioRunner that the scenario advanced. It always adds the active
 * state to the ExecutedStates array. OnUpdate is sealed empty and OnExit forwards to
 * OnDerivedExit, so subclasses react through enter, exit and event handlers only. Finish is
 * guarded against a missing State.
 */
using HutongGames.PlayMaker;
using System.Linq;
using DRARITEC.Patrol.PlayMakerExtensions;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    /// <summary>
    /// Scenario base action
    /// </summary>
    [ActionCategory("QUEST SCENARIOS")]
    public abstract class ScenarioBaseAction : DependencyStateAction
    {
        /// <summary>
        /// State custom name
        /// </summary>
        private string _stateName;

        /// <summary>
        /// Should action execute at game load?
        /// </summary>
        public virtual bool ExecuteAtLoad { get { return false; } }

        /// <summary>
        /// Should not save on action exec?
        /// </summary>
        public virtual bool IgnoreSaving { get { return false; } }

        /// <summary>
        /// Used by OnEnter and ForceScenarioSaveDataWrite, and by subclasses, to report scenario
        /// progress.
        /// </summary>
        [Dependency]
        public QuestScenarioRunner QuestScenarioRunner
        {
            get;
            set;
        }

        /// <summary>
        /// Show some state
        /// </summary>
        public override sealed void OnEnter()
        {
            _stateName = State.Name;
            string scenarioName;
            if (!IgnoreSaving)
            {
                // SavedStateName is written before the runner is notified, so the runner sees the
                // new state name.
                Fsm.Variables.GetFsmString("SavedStateName").Value = _stateName;
                scenarioName = Fsm.Variables.GetFsmString("ScenarioName").Value;
                QuestScenarioRunner.ScenarioActionFinished(scenarioName);
            }

            //Добавляем имя стейта в массив исполненных
            var values = Fsm.Variables.GetFsmArray("ExecutedStates").stringValues ?? new string[0];
            var list = values.ToList();
            var s = Fsm.ActiveStateName;
            // Duplicates are skipped: with [A, B] stored, entering B again leaves [A, B].
            if (!list.Contains(s))
            {
                list.Add(s);
                Fsm.Variables.GetFsmArray("ExecutedStates").stringValues = list.ToArray();
            }
            // Runs last, so subclass code starts after the saving and executed-state bookkeeping
            // is done.
            OnDerivedEnter();
        }

        public abstract void OnDerivedEnter();

        /// <summary>
        /// Sealed and empty, so subclasses cannot poll every frame and must finish from events
        /// instead.
        /// </summary>
        public override sealed void OnUpdate()
        {
        }

        /// <summary>
        /// Show leave state
        /// </summary>
        public override sealed void OnExit()
        {
            OnDerivedExit();
        }

        public virtual void OnDerivedExit()
        {
        }

        /// <summary>
        /// Calls the base Finish only while the action has a State, so late event handlers cannot
        /// finish a detached action.
        /// </summary>
        protected void Finish()
        {
            if (State != null)
                base.Finish();
        }

        /// <summary>
        /// Reads the scenario name from the same FSM variable as OnEnter and asks the runner to
        /// write that scenario's save data.
        /// </summary>
        protected void ForceScenarioSaveDataWrite()
        {
            var scenarioName = Fsm.Variables.GetFsmString("ScenarioName").Value;
            QuestScenarioRunner.ForceScenarioForSave(scenarioName);
        }
    }
}
