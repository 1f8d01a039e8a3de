/*
 * Final state action of a scenario: reads the FSM's ScenarioName and tells QuestScenarioRunner
 * that scenario finished. OnEnter does not call Finish itself.
 */
using DRARITEC.Patrol.PlayMakerExtensions;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    /// <summary>
    /// Scenario finish action
    /// </summary>
    public sealed class ScenarioFinishAction : DependencyStateAction
    {

        [Dependency]
        public QuestScenarioRunner QuestScenarioRunner
        {
            get;
            set;
        }

        /// <summary>
        /// Show some state
        /// </summary>
        public override void OnEnter()
        {
            var scenarioName = Fsm.Variables.GetFsmString("ScenarioName").Value;
            QuestScenarioRunner.ScenarioSendsFinishedEvent(scenarioName);
        }
    }
}
