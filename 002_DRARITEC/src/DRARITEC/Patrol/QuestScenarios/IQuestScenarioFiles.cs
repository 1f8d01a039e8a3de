/*
 * Reports whether a scenario name is known and returns the FsmTemplate for that name.
 */
namespace DRARITEC.Patrol.QuestScenarios
{
    public interface IQuestScenarioFiles
    {
        bool Contains(string scenarioName);
        FsmTemplate GetScenario(string scenarioName);
    }
}
