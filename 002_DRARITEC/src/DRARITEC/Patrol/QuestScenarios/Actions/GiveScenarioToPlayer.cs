/*
 * Asks QuestScenarioRunner to start the scenario named ScenarioName, then finishes. Its exit
 * handler does nothing.
 */
using HutongGames.PlayMaker;
using UnityDI;


namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    public class GiveScenarioToPlayer : ScenarioBaseAction
    {
        [RequiredField] public string ScenarioName;


        public override void OnDerivedEnter()
        {
            QuestScenarioRunner.ScenarioSendsStartAnotherEvent(ScenarioName);
            Finish();
        }

        public override void OnDerivedExit()
        {
        }
    }
}
