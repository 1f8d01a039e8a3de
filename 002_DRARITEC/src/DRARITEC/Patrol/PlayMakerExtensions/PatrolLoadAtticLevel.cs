/*
 * Declares a state action that adds no members to its base class.
 */
using DRARITEC.Patrol.QuestScenarios.Actions;


namespace DRARITEC.Patrol.PlayMakerExtensions
{
    public class PatrolLoadAtticLevel : DependencyStateAction
    {
    }
}
