/*
 * Restores a scenario to its saved state. With no SavedStateName it finishes; with a name that
 * matches an FSM state it jumps there with SetState.
 */
using System.Linq;
using DRARITEC.Patrol.PlayMakerExtensions;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    public class ScenarioLoadAction : DependencyStateAction
    {
        public override void OnEnter()
        {
            var stateNameToLoad = Fsm.Variables.GetFsmString("SavedStateName").Value;
            if (string.IsNullOrEmpty(stateNameToLoad))
            {
                Finish();
                return;
            }

            if (Fsm.States.Any(x => x.Name == stateNameToLoad))
                Fsm.SetState(stateNameToLoad);
        }
    }
}
