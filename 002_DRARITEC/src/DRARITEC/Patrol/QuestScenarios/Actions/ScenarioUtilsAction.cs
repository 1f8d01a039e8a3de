/*
 * Dependency-aware state action holding only a ScenarioName field.
 */
using DRARITEC.Patrol.PlayMakerExtensions;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    public class ScenarioUtilsAction : DependencyStateAction
    {
        public string ScenarioName;
    }
}
