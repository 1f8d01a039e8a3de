/*
 * Has a single member, Map, which is 0 and therefore also the default value.
 */
namespace DRARITEC.Patrol.QuestScenarios
{
    public enum UIWindow
    {
        Map,
    }
}
