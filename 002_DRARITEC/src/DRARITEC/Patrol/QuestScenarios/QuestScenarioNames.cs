/*
 * Names of variables read from quest scenario FSMs. QuestScenarioFiles and QuestScenarioRunner
 * repeat two of them as literal strings, so a rename must change those too.
 */
namespace DRARITEC.Patrol.QuestScenarios
{
    public sealed class QuestScenarioNames
    {
        public const string TimePointerFsmVar = "TimePointer";
        public const string ScenarioNameFsmVar = "ScenarioName";
        public const string SavedStateNameFsmVar = "SavedStateName";
        public const string TutorTypeOfTemplateFsmVar = "TutorTypeOfTemplate";
        public const string ExecutedStatesFsmVar = "ExecutedStates";
    }
}
